using UnityEngine;

/// <summary> A character's life and teleport state, beside its playercontroller. </summary>
public class PlayerScript : MonoBehaviour
{
    public int lifepoints = 100;
    public bool after_teleport;

    /// <summary> At 0 the character dies, once. </summary>
    public void Down_life(int damage)
    {
        if (lifepoints <= 0)
        {
            return;
        }
        lifepoints -= damage;
        if (lifepoints <= 0)
        {
            lifepoints = 0;
            GetComponent<playercontroller>().Die();
        }
    }

    public void PlayerDestroy()
    {
        Down_life(lifepoints);
    }

    public void change_teleport_state()
    {
        after_teleport = false;
    }
}
