/*
 * Kills a player whose collider enters this trigger while a round is running (started and not yet
 * ended). It first plays a randomly chosen damage clip on the shared DamageSound object, unless
 * that source is already playing.
 */
using UnityEngine;

public class deadZoneScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (!Game.instance.endgame && Game.instance.startgame)
		{
			if (collider.gameObject.name == "Player" || collider.gameObject.name == "Player2")
			{
                if (!GameObject.Find("DamageSound").GetComponent<AudioSource>().isPlaying)
                {
                   // The integer Random.Range excludes its upper bound, so this picks one of
                   // damage1 to damage4.
                   GameObject.Find("DamageSound").GetComponent<AudioSource>().clip = Resources.Load("sounds/damage" + Random.Range(1,5).ToString()) as AudioClip;
                   GameObject.Find("DamageSound").GetComponent<AudioSource>().Play();
                }

   		        // Only the player that entered gets PlayerDestroy; the other player is left alone.
   		        if (collider.gameObject.name == "Player2")
		        {
			        GameObject.Find("Player2").GetComponent<PlayerScript>().PlayerDestroy();
		        }
		        if (collider.gameObject.name == "Player")
		        {
			        GameObject.Find("Player").GetComponent<PlayerScript>().PlayerDestroy();
		        }
			}
		}
	}
}
