/*
 * Takes 1 life per stay callback from Player2 while a round runs and its lifepoints are above
 * zero. Entry marks hit only when Player2 is the active player.
 */
using UnityEngine;

public class fireScript : MonoBehaviour {
	bool hit = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}



	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.name == "Player2" && Game.instance.startgame && Game.instance.activePlayer == 2)
		{
			hit = true;
		}
	}
	void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.gameObject.name == "Player2")
		{
			hit = false;
		}
	}
	
	void OnTriggerStay2D(Collider2D collider)
	{
		// The lifepoints test stops Down_life calls once Player2 has no life left.
		if (Game.instance.endgame == false && Game.instance.startgame && collider.gameObject.name == "Player2" 
		    && collider.GetComponent<PlayerScript>().lifepoints > 0)
		{
			// MSound.play is only called when this object's AudioSource is idle.
			if (!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<MSound>().play();
			}
			collider.GetComponent<PlayerScript>().Down_life(1);
		}
	}
}
