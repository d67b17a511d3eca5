using UnityEngine;

/// <summary>
/// The application's state across scenes: pause, the player's profile and the level being played. It
/// lives on its own object, made when first asked for and kept across scene loads.
/// </summary>
public class MApplication : MonoBehaviour
{
    public bool pause;
    public MProfile profile = new MProfile();
    public int currentLevel;

    private static MApplication _instance = null;
    public static MApplication instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("MApplication");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<MApplication>();
            }
            return _instance;
        }
    }

    void Start()
    {
        MFakeUpdateWrap.Initialisation();
    }

    void Update()
    {
        MFakeUpdateWrap.OnUpdate();
    }

    public void LoadScene(string name)
    {
        Application.LoadLevel(name);
    }

    public bool isDesktop()
    {
        return Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.LinuxPlayer;
    }

    /// <summary> The world rectangle that the main camera shows. </summary>
    public Rect worldViewArea
    {
        get
        {
            Camera camera = Camera.main;
            float height = camera.orthographicSize * 2;
            float width = height * camera.aspect;
            return new Rect(camera.transform.position.x - width / 2, camera.transform.position.y - height / 2, width, height);
        }
    }
}
