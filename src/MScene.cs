using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the scene controllers and popups. Start builds the GUI; Escape and the "BackBtn" button
/// call OnBackClick, and a change of screen size calls OnResize.
/// </summary>
public class MScene : MonoBehaviour
{
    /// <summary> The running scene's controller. A popup opened over it leaves it in place. </summary>
    public static MScene instance;

    public GameObject back;

    private int screenWidth;
    private int screenHeight;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        InitGui();
    }

    protected virtual void InitGui()
    {
        MApplication.instance.pause = false;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        MButton backBtn = getButton("BackBtn");
        if (backBtn != null)
        {
            backBtn.onDown = (a) => { getSound("DownSnd").play(); };
            backBtn.onClick = (a) =>
            {
                getSound("UpSnd").play();
                OnBackClick();
            };
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClick();
        }
        if (Screen.width != screenWidth || Screen.height != screenHeight)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            OnResize();
        }
    }

    protected virtual void OnResize() { }

    protected virtual void OnBackClick() { }

    protected virtual void OnDestroy() { }

    public MButton getButton(string name) { return getComponent<MButton>(name); }

    public MSound getSound(string name) { return getComponent<MSound>(name); }

    public MSprite getSprite(string name) { return getComponent<MSprite>(name); }

    private T getComponent<T>(string name) where T : Component
    {
        GameObject obj = GameObject.Find(name);
        return obj == null ? null : obj.GetComponent<T>();
    }

    /// <summary> Each sprite of the scene gets a sorting order from its depth, the nearer (smaller z) on top. </summary>
    public void distribToLayer()
    {
        SpriteRenderer[] sprites = FindObjectsOfType<SpriteRenderer>().OrderByDescending(s => s.transform.position.z).ToArray();
        for (int i = 0; i < sprites.Length; ++i)
        {
            sprites[i].sortingOrder = i;
        }
    }
}
