using UnityEngine;

/// <summary> A sound played through the object's AudioSource. </summary>
public class MSound : MonoBehaviour
{
    public void play()
    {
        GetComponent<AudioSource>().Play();
    }

    public bool isPlaying()
    {
        return GetComponent<AudioSource>().isPlaying;
    }
}
