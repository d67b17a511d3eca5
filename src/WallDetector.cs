using UnityEngine;

/// <summary> detect is true while this trigger touches a solid (non-trigger) collider. </summary>
public class WallDetector : MonoBehaviour
{
    public bool detect;
    private int walls;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collider.isTrigger)
        {
            detect = ++walls > 0;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (!collider.isTrigger)
        {
            detect = --walls > 0;
        }
    }
}
