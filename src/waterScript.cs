/*
 * Takes 1 life per stay callback from the object named Player while a round runs and its
 * lifepoints are above zero.
 */
using UnityEngine;

public class waterScript : MonoBehaviour {
	bool hit = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}



	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.name == "Player" && Game.instance.startgame)
		{
			hit = true;
		}
	}
	void OnTriggerExit2D(Collider2D collider)
	{
			if (collider.gameObject.name == "Player")
			{
				hit = false;
			}
	}

	void OnTriggerStay2D(Collider2D collider)
	{
		// The lifepoints test stops Down_life calls once Player has no life left.
		if (collider.gameObject.name == "Player" && Game.instance.endgame == false && Game.instance.startgame 
		    && collider.GetComponent<PlayerScript>().lifepoints > 0)
		{
			// MSound.play is only called when this object's AudioSource is idle, so the sound
			// isn't restarted every step.
			if (!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<MSound>().play();
			}
			collider.GetComponent<PlayerScript>().Down_life(1);
		}
	}
}
