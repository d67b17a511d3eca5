using UnityEngine;

/// <summary> The game's UI, the children of this object. </summary>
public class UiControllerScript : MonoBehaviour
{
    /// <summary> Shows again the UI that zooming hid. </summary>
    public void showUI()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}
