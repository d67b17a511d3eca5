using UnityEngine;

/// <summary> A sprite placed by its world position and scale. </summary>
public class MSprite : MonoBehaviour
{
    public float x
    {
        get { return transform.position.x; }
        set { Vector3 p = transform.position; p.x = value; transform.position = p; }
    }

    public float y
    {
        get { return transform.position.y; }
        set { Vector3 p = transform.position; p.y = value; transform.position = p; }
    }

    public float scaleX
    {
        get { return transform.localScale.x; }
        set { Vector3 s = transform.localScale; s.x = value; transform.localScale = s; }
    }

    public float scaleY
    {
        get { return transform.localScale.y; }
        set { Vector3 s = transform.localScale; s.y = value; transform.localScale = s; }
    }

    /// <summary> The size in the world at the current scale. </summary>
    public float width { get { return GetComponent<Renderer>().bounds.size.x; } }

    public float height { get { return GetComponent<Renderer>().bounds.size.y; } }
}
