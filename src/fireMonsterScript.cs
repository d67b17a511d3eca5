/*
 * Drains life from the object named Player2 on every stay callback while a round runs, starting
 * this object's MSound when it is idle. When Player2 leaves, the sprite is reset to the anime_f1
 * frame.
 */
using UnityEngine;

public class fireMonsterScript : MonoBehaviour {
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
			if (collider.gameObject.name == "Player2")
			{
				hit = true;
			}
		}
	}
	void OnTriggerExit2D(Collider2D collider)
	{
			if (collider.gameObject.name == "Player2")
			{
				hit = false;
				(gameObject.GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>("image/new/anime_f1");
			}
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		if (Game.instance.startgame && !Game.instance.endgame)
		{
			if (collider.gameObject.name == "Player2")
			{
				if (!GetComponent<MSound>().isPlaying())
				{
					GetComponent<MSound>().play();
				}
				// Damage is dealt per stay callback rather than per entry, so 2 points are lost
				// each physics step spent inside.
				collider.GetComponent<PlayerScript>().Down_life(2);
			}
		}
	}
}
