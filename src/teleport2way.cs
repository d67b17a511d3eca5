/*
 * Sends a player that enters during a running round to twoPortal's position, playing a sound and a
 * half-second ring effect: a fire ring for Player, a water ring for Player2. The move is written
 * through the MScene sprite of that name, not the Transform. The player's after_teleport flag is
 * set and handed to LeanTween to run change_teleport_state one second later.
 */
using UnityEngine;

public class teleport2way : MonoBehaviour {

	public GameObject twoPortal;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (Game.instance.startgame && !Game.instance.endgame)
		{
			// The flag set below blocks further teleports by this script until the delayed
			// change_teleport_state call runs.
			if (collider.gameObject.name == "Player" && !collider.GetComponent<PlayerScript>().after_teleport)
			{
				GameObject pfx = (GameObject)Instantiate(Resources.Load("FireTeleportRing"));
                GetComponent<MSound>().play();
				// The ring is parented and centered on this portal, then destroyed after 0.5 s.
				pfx.transform.parent = gameObject.transform;
				pfx.transform.localPosition = new Vector2(0, 0);
				Destroy(pfx, 0.5f);
				
				MScene.instance.getSprite("Player").x = twoPortal.transform.position.x; 
				MScene.instance.getSprite("Player").y = twoPortal.transform.position.y;
				// This disables collisions between layers 8 and 9 for every object on them, not
				// just this player.
				Physics2D.IgnoreLayerCollision(8, 9);

				GameObject.Find("Player").GetComponent<PlayerScript>().after_teleport = true;
				LeanTween.delayedCall(1.0f, GameObject.Find("Player").GetComponent<PlayerScript>().change_teleport_state);
			}

            if( collider.gameObject.name == "Player2" && !collider.GetComponent<PlayerScript>().after_teleport )
			{
                GetComponent<MSound>().play();
                GameObject pfx = (GameObject)Instantiate(Resources.Load("WaterTeleportRing"));
				pfx.transform.parent = gameObject.transform;
				pfx.transform.localPosition = new Vector2(0, 0);
				Destroy(pfx, 0.5f);
			
				Physics2D.IgnoreLayerCollision(8, 9);

				MScene.instance.getSprite("Player2").x = twoPortal.transform.position.x; 
				MScene.instance.getSprite("Player2").y = twoPortal.transform.position.y;

				GameObject.Find("Player2").GetComponent<PlayerScript>().after_teleport = true;
				LeanTween.delayedCall(1.0f, GameObject.Find("Player2").GetComponent<PlayerScript>().change_teleport_state);
			}
		}
	}
}
