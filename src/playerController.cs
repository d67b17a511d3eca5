/*
 * Moves a character from keyboard input or the go_ flags, but only for the object whose name
 * matches Game.instance.activePlayer (Player for 1, Player2 for 2). Each frame Update runs left,
 * right or stand, then refreshes the ground and wall state and may jump. The run and jump methods
 * set Rigidbody2D velocity and Animator bools. Die freezes the dead sprite and stops the camera
 * follow. Two seconds later the object is destroyed and a lost game is reported through
 * Game.instance.Complete(false, 0).
 */
using System;
using UnityEngine;

public class playercontroller : MonoBehaviour {

	public float speedForce = 1;
	public Vector2 jumpVector;
	public bool isGrounded;
	public bool isWall;
	public bool invulnerability;
	private float speed;

	/// <summary>
	/// Set from outside as virtual buttons, OR-ed with the keyboard in Update.
	/// </summary>
	public bool go_right;
	public bool go_left;
	public bool go_jump;
	public bool go_down;
	public bool dead;

    public bool run;

	public Transform grounder;
	public WallDetector wallDetector;
	public float radiuss;
	public LayerMask ground;

	public MSprite sprite_prefab;

    public MSound stepSnd;

    Animator anim;
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        if (!dead)
        {
            if ((Game.instance.activePlayer == 1 && gameObject.name == "Player")
                || (Game.instance.activePlayer == 2 && gameObject.name == "Player2"))
            {
                // Left wins when both directions are held. Standing zeroes horizontal speed only
                // when grounded, so in the air the last speed is kept.
                if (go_left || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    Action_Run_Left();
                }
                else if (go_right || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    Action_Run_Right();
                }
                else if( isGrounded )
                {
                    Action_Stand();
                }

                // isGrounded and isWall still hold last frame's values here, since they are
                // refreshed below. StopRun overrides any run velocity set just above.
                if ( !isGrounded && isWall )
                {
                    StopRun();
                }

                // OverlapCircle returns a collider or null; the implicit bool conversion is true
                // when a ground-layer collider lies within radiuss of grounder.
                isGrounded = Physics2D.OverlapCircle(grounder.transform.position, radiuss, ground);
                isWall = wallDetector.detect;

                // go_jump stays set until a jump happens, so a flag raised in the air jumps on
                // landing.
                if (go_jump || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow))
                {
                    if (isGrounded)
                    {
                        Action_Jump();
                    }
                }
            }
        }

        // This runs outside the dead and active checks, so every instance gets gravity added by
        // hand. With gravity (0, -9.81) and a 0.02 s frame, y drops by about 0.2.
        GetComponent<Rigidbody2D>().velocity += Physics2D.gravity * Time.deltaTime;
    }

	public void Action_Run_Right()
	{
        run = true;
		// The x scale sign flips only when facing left, so repeated calls don't mirror the sprite
		// back.
		if (transform.localScale.x < 0)
		{
			transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
		}
		
	    // Airborne speed is 70 percent, e.g. a speedForce of 1 gives 0.7.
	    speed = ( isGrounded ) ? speedForce : speedForce * 0.7f;
		GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);

        anim.SetBool("player_run", true);
	}
	
	public void Action_Run_Left()
	{
        run = true;
		if (transform.localScale.x > 0)
		{
			transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
		}

		speed = ( isGrounded ) ? speedForce : speedForce * 0.7f;
		GetComponent<Rigidbody2D>().velocity = new Vector2(-speed, GetComponent<Rigidbody2D>().velocity.y);
        
        anim.SetBool("player_run", true);
    }
	
	public void Action_Jump()
	{
        // Random.Range(1, 4) picks jump1 to jump3; the level "Game 2" uses the underwater
        // variants.
        if (Application.loadedLevelName != "Game 2")
        {
            GetComponentInChildren<MSound>().GetComponent<AudioSource>().clip = Resources.Load("sounds/jump" 
                                                                                                + UnityEngine.Random.Range(1, 4).ToString(), typeof(AudioClip)) as AudioClip;
        }
        else
        {
            GetComponentInChildren<MSound>().GetComponent<AudioSource>().clip = Resources.Load("sounds/jump_under_water"
                                                                                                + UnityEngine.Random.Range(1, 4).ToString(), typeof(AudioClip)) as AudioClip;
        }
        GetComponentInChildren<MSound>().play();

        anim.SetBool("player_jump", true);
        // cancel_jump re-invokes itself every 0.1 s until the character is grounded, then clears
        // player_jump.
        Invoke("cancel_jump", 0.1f);

        // Impulse mode: velocity changes at once by jumpVector over mass, e.g. (0, 2) at mass 1
        // adds 2 upward.
        GetComponent<Rigidbody2D>().AddForce(jumpVector, ForceMode2D.Impulse);
		go_jump = false;
	}
	
	public void Action_Stand()
	{
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		
        anim.SetBool("player_run", false);
	}

    public void StopRun()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);

        anim.SetBool("player_run", false);
        run = false;
    }

    void cancel_jump()
    {
        if (isGrounded)
        {
            anim.SetBool("player_jump", false);
        }
        else
        {
            Invoke("cancel_jump", 0.1f);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;

        // Draws the ground-check circle in the editor, matching the OverlapCircle test.
        Gizmos.DrawWireSphere(grounder.transform.position, radiuss);
    }

	void OnTriggerEnter2D(Collider2D collider)
	{
		
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		
	}
	
	void OnTriggerStay2D(Collider2D collider)
	{
		
	}
	
	void Create_hit_effect()
	{
		GameObject effect = (GameObject)Instantiate(Resources.Load("PlayerHit"));
		effect.transform.parent = gameObject.transform;
		effect.transform.position = gameObject.transform.position;
		effect.transform.localScale = new Vector2(2, 2);
		Destroy (effect, 0.5f);
	}
	
	public void Die()
	{
		// With the Animator off, the dead sprite set next is not replaced by animation frames.
		anim.enabled = false;
		(GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite> ("img/game/pers_dead");
		
		Camera.main.GetComponent<SmoothFollow>().enabled = false;
		
		// Setting dead stops all input handling in Update.
		dead = true;
        // A trigger collider gets no collision response, so the body falls through solid colliders
        // under the gravity added in Update.
        GetComponent<Collider2D>().isTrigger = true;
		Invoke("Endgame", 2.0f);
	}
	
	void Endgame()
	{
		Destroy(gameObject);
		Game.instance.Complete(false, 0);
	}

	void Enable_damage()
	{
		invulnerability = false;
	}
}
