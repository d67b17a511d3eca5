using UnityEngine;

/// <summary>
/// An exit: the first character at "firedoor" sets Game.door1, the second at "waterdoor" sets
/// Game.door2. Leaving clears the flag, and each entry lets the game check for the win.
/// </summary>
public class DoorScript : MonoBehaviour
{
    public GameObject ps;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (setDoor(collider.gameObject.name, true))
        {
            Game.instance.check_door();
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        setDoor(collider.gameObject.name, false);
    }

    bool setDoor(string player, bool inside)
    {
        if (gameObject.name == "firedoor" && player == "Player")
        {
            Game.instance.door1 = inside;
            return true;
        }
        if (gameObject.name == "waterdoor" && player == "Player2")
        {
            Game.instance.door2 = inside;
            return true;
        }
        return false;
    }
}
