using UnityEngine;

public class MMusic : MSound
{
    public static void stopAll()
    {
        // Stops every MMusic among the live objects, not only one.
        foreach (MMusic music in FindObjectsOfType<MMusic>())
        {
            music.GetComponent<AudioSource>().Stop();
        }
    }
}
