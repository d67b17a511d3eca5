/*
 * While any collider enters this trigger, the active player's jumpVector is zeroed so jumps add no
 * impulse. On exit it is set to (0, 2).
 */
using UnityEngine;

public class iceScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (Game.instance.activePlayer == 1)
		{
			Game.instance.player1.jumpVector = Vector2.zero;
		}
		if (Game.instance.activePlayer == 2)
		{
			Game.instance.player2.jumpVector = Vector2.zero;
		}
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		if (Game.instance.activePlayer == 1)
		{
            // This overwrites any jumpVector set in the inspector.
            Game.instance.player1.jumpVector = new Vector2(0, 2.0f);
		}
		
		if (Game.instance.activePlayer == 2)
		{
            Game.instance.player2.jumpVector = new Vector2(0, 2.0f);
		}
	}
}
