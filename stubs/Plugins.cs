// Stand-ins for the tween libraries LeanTween and iTween (its iTweenPath) and for Unity's SmoothFollow
// camera script, which cannot be had here: only the members the game's scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    /// <summary> Calls back after that much game time. </summary>
    public static void delayedCall(float delayTime, Action callback) => StandInDriver.After(delayTime, null, callback);
}

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
}

/// <summary> While enabled, the camera follows the target's x and y. </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null)
            transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
    }
}
