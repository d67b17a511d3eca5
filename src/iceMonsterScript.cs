/*
 * Takes 2 life per stay callback from the object named Player while a round runs. When Player
 * leaves, the sprite is reset to the anime_i1 frame.
 */
using UnityEngine;

public class iceMonsterScript : MonoBehaviour {
	bool hit = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}



	void OnTriggerEnter2D(Collider2D collider)
	{
		if (Game.instance.startgame)
		{
			if (collider.gameObject.name == "Player")
			{
				hit = true;
			}
		}
	}
	void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.gameObject.name == "Player")
		{
			hit = false;
			(gameObject.GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>("image/new/anime_i1");
		}
	}
	
	void OnTriggerStay2D(Collider2D collider)
	{
		if (Game.instance.startgame && !Game.instance.endgame && collider.gameObject.name == "Player")
		{
            // There is no isPlaying check here, so play is called on every stay step.
            GetComponent<MSound>().play();
			collider.GetComponent<PlayerScript>().Down_life(2);
		}
	}
}
