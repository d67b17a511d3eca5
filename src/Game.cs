/*
 * Runs a level with two characters, only one of which is controlled at a time. InitGui places both
 * characters at their start markers, wires the buttons and ad events, and schedules startGame and
 * DisablePlayer2 with Invoke. Update turns Tab, Escape and touch raycasts into change_player,
 * OnBackClick and the movement flags of the active character. It remembers, per finger, which
 * button was pressed so that lifting the finger clears it. check_door calls end once both door
 * flags are set, and Complete, which acts only once, destroys both characters, shows the finish
 * screen, reports analytics and updates the profile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game : MScene
{
    public GameObject pause;
    public GameObject finish;
	/// <summary>
	/// check_door finishes the level only when door1 and door2 are both true.
	/// </summary>
	public bool door1;
	public bool door2;
	/// <summary>
	/// Becomes true one second after InitGui, through the Invoke of startGame.
	/// </summary>
	public bool startgame;
	/// <summary>
	/// Lets Complete act only once, and switches OnBackClick from pause or zoom handling to loading
	/// the menu.
	/// </summary>
	public bool endgame;
	/// <summary>
	/// While true, Escape restores the camera and UI instead of pausing; OnBackClick clears it.
	/// </summary>
	public bool zoomcamera;
	public TutorialController tutorialController;
	/// <summary>
	/// bar1 and bar2 are shown one at a time to mark the active character; bar2 is hidden half a
	/// second after InitGui.
	/// </summary>
	public GameObject bar1;
	public GameObject bar2;
	public MLabel sl;
	
	public MSound sounds;
    AudioClip audio;
	
	/// <summary>
	/// Complete derives a pass percentage from gems and pickgems.
	/// </summary>
	public float gems;
	public float pickgems;
	private int gameStars;
	
	/// <summary>
	/// Called on ad banner clicks and interstitial impressions. It opens the pause screen after 0.1
	/// s unless the application is already paused.
	/// </summary>
	private void pausedByBanner()
	{
		if(!MApplication.instance.pause){
			Invoke("showPause",0.1f);
		}
	}
	
	public playercontroller player1;
    public playercontroller player2;
    /// <summary>
    /// The character whose dead flag gates touch input in Update; change_player keeps it in step
    /// with activePlayer.
    /// </summary>
    playercontroller currentPlayer;
    /// <summary>
    /// Maps a touch fingerId to the name of the button it pressed, so a release clears that button
    /// even if the finger ends elsewhere.
    /// </summary>
    Dictionary<int, string> mapForTouch;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject upBtn;
	
	/// <summary>
	/// Removes the two ad handlers added at the end of InitGui, so a destroyed scene no longer
	/// opens pause screens.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		AMEvents.Ad.Banner.Click -= pausedByBanner;
        AMEvents.Ad.Interstitial.Impression -= pausedByBanner;
	}
	
	/// <summary>
	/// 1 or 2; selects which character touch input, pause and finish handling act on.
	/// </summary>
	public int activePlayer = 1;
    public bool sortByLayer = true;

    /// <summary>
    /// Filled on first access with FindObjectOfType, and looked up again once the cached object is
    /// destroyed, because a destroyed Unity object compares equal to null.
    /// </summary>
    private static Game _instance = null;
    public static Game instance
    {
        get
        {
            if (Game._instance == null)
            {
                Game._instance = FindObjectOfType<Game>();
            }
            return Game._instance;
        }
    }

    /// <summary> Инициализация GUI. </summary>
    protected override void InitGui()
    {
        base.InitGui();
        // Marks the profile as launched, so the menu's PlayBtn leads to level selection instead of
        // the tutorial.
        MApplication.instance.profile.first_launch = 1;
        SendLevelStatistic(Application.loadedLevelName,"start");
        mapForTouch = new Dictionary<int, string>();
        Input.multiTouchEnabled = true;
        // Objects named Player1startpoint and Player2startpoint must exist in the scene; their
        // positions are copied into each character's MSprite coordinates.
        player1.GetComponent<MSprite>().x = GameObject.Find("Player1startpoint").transform.position.x;
        player1.GetComponent<MSprite>().y = GameObject.Find("Player1startpoint").transform.position.y;
        player2.GetComponent<MSprite>().x = GameObject.Find("Player2startpoint").transform.position.x;
        player2.GetComponent<MSprite>().y = GameObject.Find("Player2startpoint").transform.position.y;
        // DisablePlayer2 runs at 0.5 s, before startGame at 1 s sets startgame.
        Invoke("startGame", 1f);
        Invoke("DisablePlayer2", 0.5f);

        // Character 1 starts as the controlled one, matching activePlayer's initial value of 1.
        Camera.main.GetComponent<SmoothFollow>().target = player1.transform;
        currentPlayer = player1;
        getButton("PauseBtn").onDown = (a) => { getSound("DownSnd").play(); };
        getButton("PauseBtn").onClick = (a) => 
        { 
			getSound("UpSnd").play();
			showPause();
		};
		// SwitchPlayers is optional; its handlers are attached only when the scene has that
		// button.
		if(getButton("SwitchPlayers") != null)
		{
			getButton("SwitchPlayers").onDown = (a) => { getSound("DownSnd").play(); };
        	getButton("SwitchPlayers").onClick = (a) => 
        	{ 
				getSound("UpSnd").play();
				change_player();
			};
		}
        if (sortByLayer) distribToLayer();
    	// On desktop the touch crosses and the switch button are hidden; Tab still switches
    	// characters through Update.
    	if(MApplication.instance.isDesktop())
		{
			if(GameObject.Find("cross_l") != null)
			{
				GameObject.Find("cross_l").SetActive(false);
			}
			if(GameObject.Find("cross_r") != null)
			{
				GameObject.Find("cross_r").SetActive(false);
			}
			if(GameObject.Find("cross_u") != null)
			{
				GameObject.Find("cross_u").SetActive(false);
			}
			if(GameObject.Find("SwitchPlayers") != null)
			{
				GameObject.Find("SwitchPlayers").SetActive(false);
			}
		}
		// Added here and removed in OnDestroy.
		AMEvents.Ad.Banner.Click += pausedByBanner;
        AMEvents.Ad.Interstitial.Impression += pausedByBanner;
    }

	/// <summary>
	/// Reports start, win or lose to analytics, mapping scene names to level names. The switch
	/// reads Application.loadedLevelName, and a scene or state not listed reports nothing.
	/// </summary>
	void SendLevelStatistic(string loadedLevelName, string state)
	{
		if(state == "start")
		{
			switch (Application.loadedLevelName)
			{
				case "Tutorial":
					AMAnalytics.EventManager.StartLevel("Tutorual","normal");
				break;
				case "Game 2":
					AMAnalytics.EventManager.StartLevel("Ocean","normal");
				break;
				case "Game":
					AMAnalytics.EventManager.StartLevel("Forest","normal");
				break;
				case "Game 6":
					AMAnalytics.EventManager.StartLevel("Night Forest","normal");
				break;
				case "Game 1":
					AMAnalytics.EventManager.StartLevel("Desert","normal");
				break;
				case "Game 5":
					AMAnalytics.EventManager.StartLevel("Desert 2","normal");
				break;
				case "Game 7":
					AMAnalytics.EventManager.StartLevel("Night Desert","normal");
				break;
				case "Game 3":
					AMAnalytics.EventManager.StartLevel("Arctic","normal");
				break;
				case "Game 8":
					AMAnalytics.EventManager.StartLevel("Night Arctic","normal");
				break;
				case "Game 4":
					AMAnalytics.EventManager.StartLevel("Dungeon","normal");
				break;
				case "Game 9":
					AMAnalytics.EventManager.StartLevel("Dungeon 2","normal");
				break;
			}
		}
		if(state == "win")
		{
			switch (Application.loadedLevelName)
			{
				case "Tutorial":
					AMAnalytics.EventManager.LevelWin("Tutorual","normal");
				break;
				case "Game 2":
					AMAnalytics.EventManager.LevelWin("Ocean","normal");
				break;
				case "Game":
					AMAnalytics.EventManager.LevelWin("Forest","normal");
				break;
				case "Game 6":
					AMAnalytics.EventManager.LevelWin("Night Forest","normal");
				break;
				case "Game 1":
					AMAnalytics.EventManager.LevelWin("Desert","normal");
				break;
				case "Game 5":
					AMAnalytics.EventManager.LevelWin("Desert 2","normal");
				break;
				case "Game 7":
					AMAnalytics.EventManager.LevelWin("Night Desert","normal");
				break;
				case "Game 3":
					AMAnalytics.EventManager.LevelWin("Arctic","normal");
				break;
				case "Game 8":
					AMAnalytics.EventManager.LevelWin("Night Arctic","normal");
				break;
				case "Game 4":
					AMAnalytics.EventManager.LevelWin("Dungeon","normal");
				break;
				case "Game 9":
					// The scene Game 9 reports a game-over event instead of a level win.
					AMAnalytics.EventManager.GameOver("normal");
				break;
			}
		}
		if(state == "lose")
		{
			switch (Application.loadedLevelName)
			{
				case "Tutorial":
					AMAnalytics.EventManager.LevelLose("Tutorual","normal");
				break;
				case "Game 2":
					AMAnalytics.EventManager.LevelLose("Ocean","normal");
				break;
				case "Game":
					AMAnalytics.EventManager.LevelLose("Forest","normal");
				break;
				case "Game 6":
					AMAnalytics.EventManager.LevelLose("Night Forest","normal");
				break;
				case "Game 1":
					AMAnalytics.EventManager.LevelLose("Desert","normal");
				break;
				case "Game 5":
					AMAnalytics.EventManager.LevelLose("Desert 2","normal");
				break;
				case "Game 7":
					AMAnalytics.EventManager.LevelLose("Night Desert","normal");
				break;
				case "Game 3":
					AMAnalytics.EventManager.LevelLose("Arctic","normal");
				break;
				case "Game 8":
					AMAnalytics.EventManager.LevelLose("Night Arctic","normal");
				break;
				case "Game 4":
					AMAnalytics.EventManager.LevelLose("Dungeon","normal");
				break;
				case "Game 9":
					AMAnalytics.EventManager.LevelLose("Dungeon 2","normal");
				break;
			}
		}
	}
	
    /// <summary>
    /// Hides character 2's bar, since character 1 starts active.
    /// </summary>
    void DisablePlayer2()
    {
        bar2.SetActive(false);
    }

    /// <summary> Показ экрана паузы. </summary>
    void showPause()
    {
		// Returns if a pause screen is already shown, so repeated Escape presses or ad events do
		// not open more copies.
		if(MPause.shown) return;
        // Only the active character's controller is disabled.
        if(activePlayer == 1 && player1 != null)
        {
            player1.enabled = false;
        }
        if(activePlayer == 2 && player2 != null)
        {
            player2.enabled = false;
        }
        Instantiate(pause);
    }
	
	void showFinish(string text,float passlevel, bool complete)
	{
		// Hides the pause button and turns off its collider, so it can neither be seen nor pressed
		// under the finish screen.
		if(getButton("PauseBtn") != null)
		{
			getButton("PauseBtn").GetComponent<Renderer>().enabled = false;
		}
		if(getButton("PauseBtn") != null)
		{
			getButton("PauseBtn").GetComponent<Collider2D>().enabled = false;
		}
		// Complete has already called Destroy on the characters, but Unity destroys them only at
		// the end of the frame, so these references still pass the null checks here.
		if(activePlayer == 1 && player1 != null)
        {
            player1.enabled = false;
        }
        if(activePlayer == 2 && player2 != null)
        {
            player2.enabled = false;
        }
		// The complete flag alone chooses the localized text placed in sl.
		if(complete)
		{
			Debug.Log ("WIN1");
			sl.text = Localization.getText("win");
		}
		else
		{
			Debug.Log ("LOSE1");
			sl.text = Localization.getText("lose");
		}
		Instantiate(finish);
	}
    /// <summary>
    /// Ends the level once. The first call sets endgame, stops the camera follow and destroys both
    /// characters. On a win it updates progress and records stars; on a loss it only shows the
    /// finish screen and reports analytics.
    /// </summary>
    public void Complete(bool complete,int stars)
    {
		if(!endgame)
		{
			endgame = true;
			// Percentage of gems collected; for example, gems 20 and pickgems 15 give 100 -
			// 5/20*100 = 75.
			float passlevel = 100 - (gems - pickgems)/gems*100;
			// Stops the camera follow because its target character is about to be destroyed.
			Camera.main.GetComponent<SmoothFollow>().enabled = false;
			if(player1 != null)
			{
				Destroy(player1.gameObject);
			}
			if(player2 != null)
			{
				Destroy(player2.gameObject);
			}
			if(complete)
			{
				Debug.Log ("WIN");
				showFinish("win",passlevel, complete);
				SendLevelStatistic(Application.loadedLevelName,"win");
				audioPlay("win");
				// Raises score from n to n+1 only when currentLevel is n and score is also n, for
				// n from 0 to 9. For example, winning level 3 with score 3 sets score to 4, while
				// winning level 1 with score 4 changes nothing. Because currentLevel is fixed, at
				// most one of these checks matches.
				if(MApplication.instance.currentLevel == 0 && MApplication.instance.profile.score == 0)
				{
					MApplication.instance.profile.score = 1;
				}
				if(MApplication.instance.currentLevel == 1 && MApplication.instance.profile.score == 1)
				{
					MApplication.instance.profile.score = 2;
				}
				if(MApplication.instance.currentLevel == 2 && MApplication.instance.profile.score == 2)
				{
					MApplication.instance.profile.score = 3;
				}
				if(MApplication.instance.currentLevel == 3 && MApplication.instance.profile.score == 3)
				{
					MApplication.instance.profile.score = 4;
				}
				if(MApplication.instance.currentLevel == 4 && MApplication.instance.profile.score == 4)
				{
					MApplication.instance.profile.score = 5;
				}
				if(MApplication.instance.currentLevel == 5 && MApplication.instance.profile.score == 5)
				{
					MApplication.instance.profile.score = 6;
				}
				if(MApplication.instance.currentLevel == 6 && MApplication.instance.profile.score == 6)
				{
					MApplication.instance.profile.score = 7;
				}
				if(MApplication.instance.currentLevel == 7 && MApplication.instance.profile.score == 7)
				{
					MApplication.instance.profile.score = 8;
				}
				if(MApplication.instance.currentLevel == 8 && MApplication.instance.profile.score == 8)
				{
					MApplication.instance.profile.score = 9;
				}
				if(MApplication.instance.currentLevel == 9 && MApplication.instance.profile.score == 9)
				{
					MApplication.instance.profile.score = 10;
				}
				// Stars are stored under the current level index.
				MApplication.instance.profile.setStars(MApplication.instance.currentLevel, stars);
				// Levels enables the first maxLevels buttons, so each win adds one more enabled
				// button.
				MApplication.instance.profile.maxLevels++;
			}
			else
			{
				showFinish("lose",0, false);
				audioPlay("lose");
				Debug.Log ("LOSE");
				SendLevelStatistic(Application.loadedLevelName,"lose");
			}
		}
    }
    /// <summary>
    /// Switches control only when both characters exist, are alive and are grounded. It swaps the
    /// bars and the switch button's sprite, stops the previous character's run animation, retargets
    /// the camera and briefly shows a selection effect.
    /// </summary>
    public void change_player()
    {
        if (player1 != null && !player1.dead && player2 != null && !player2.dead && player1.isGrounded && player2.isGrounded)
        {
            if (activePlayer == 1)
            {
				bar2.SetActive(true);
				bar1.SetActive(false);
				if(!MApplication.instance.isDesktop())
				{
					(GameObject.Find("SwitchPlayers").gameObject.GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>("image/new/b_char_fario");
				}
                activePlayer = 2;
                player1.GetComponent<Animator>().SetBool("player_run", false);
                // The camera target is found by the object name Player2 here and Player in the
                // other branch, so objects with those names must exist in the scene.
                Camera.main.GetComponent<SmoothFollow>().target = GameObject.Find("Player2").transform;
                // The effect is parented to the character at its local origin and destroyed after
                // 0.5 s.
                GameObject water_select_effect = (GameObject)Instantiate(Resources.Load("WaterSelect"));
                water_select_effect.transform.parent = player2.transform;
                water_select_effect.transform.localPosition = new Vector2(0, 0);
                Destroy(water_select_effect, 0.5f);
                currentPlayer = player2;
            }
            else if (activePlayer == 2)
            {
                bar2.SetActive(false);
                bar1.SetActive(true);
                activePlayer = 1;
                if(!MApplication.instance.isDesktop()){
					(GameObject.Find("SwitchPlayers").gameObject.GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>("image/new/b_char_watario");
				}
                player2.GetComponent<Animator>().SetBool("player_run", false);
                Camera.main.GetComponent<SmoothFollow>().target = GameObject.Find("Player").transform;
                GameObject fire_select_effect = (GameObject)Instantiate(Resources.Load("FireSelect"));
                fire_select_effect.transform.parent = player1.transform;
                fire_select_effect.transform.localPosition = new Vector2(0, 0);
                Destroy(fire_select_effect, 0.5f);
                currentPlayer = player1;
            }
        }
    }
    /// <summary>
    /// Polls keys and touches each frame: Tab switches characters and Escape acts as the back
    /// button.
    /// </summary>
    void Update()
    {
		if (Input.GetKeyDown(KeyCode.Tab))
        {
            change_player();
        }
        if(Input.GetKeyDown (KeyCode.Escape))
        {
            OnBackClick();
        }
        // Touch input is ignored while the tracked character is dead. Presses are ignored while the
        // application is paused, but a lift still clears the button held since before the pause.
        if (!currentPlayer.dead)
        {
            foreach (Touch myTouch in Input.touches)
            {
                
                Ray ray = Camera.main.ScreenPointToRay(myTouch.position);
                // Casts from the touch point into the 2D scene; hit.collider is null when nothing
                // is under the finger.
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
					
                // A press counts only on the Began phase and only on a collider tagged Button.
                if (myTouch.phase == TouchPhase.Began && !MApplication.instance.pause && hit.collider != null && hit.collider.gameObject.tag == "Button")
                {
                    Debug.Log("press start!!");
                    switch (hit.collider.gameObject.name)
                    {
                        case "cross_l":
                            if (activePlayer == 1)
                            {
                                player1.go_left = true;
                            }
                            if (activePlayer == 2)
                            {
                                player2.go_left = true;
                            }
                            break;
                        case "cross_r":
                            if (activePlayer == 1)
                            {
                                player1.go_right = true;
                            }
                            if (activePlayer == 2)
                            {
                                player2.go_right = true;
                            }
                            break;
                        case "cross_u":
                            if (activePlayer == 1)
                            {
                                player1.go_jump = true;
                            }
                            if (activePlayer == 2)
                            {
                                player2.go_jump = true;
                            }
                            break;
                        default: break;
                    }
                    // Any Button-tagged hit is recorded, including buttons outside the three
                    // crosses; their release then only removes the entry.
                    mapForTouch[myTouch.fingerId] = hit.collider.gameObject.name;
                }
                if (myTouch.phase == TouchPhase.Ended)
                {
                    if (mapForTouch.ContainsKey(myTouch.fingerId))
                    {
                        String objForStop;
                        mapForTouch.TryGetValue(myTouch.fingerId, out objForStop);
                        // The entry is removed before the lookup, so each finger's release is
                        // handled once.
                        mapForTouch.Remove(myTouch.fingerId);
                        if (GameObject.Find(objForStop).gameObject != null && GameObject.Find(objForStop).tag == "Button")
                        {
                            Debug.Log("press end!");
                            switch (GameObject.Find(objForStop).name)
                            {
                                // Release clears the flag on both characters, so switching
                                // characters while holding a cross leaves neither of them holding
                                // that flag.
                                case "cross_l":
                                    player1.go_left = false;
                                    player2.go_left = false;
                                    break;
                                case "cross_r":
                                    player1.go_right = false;
                                    player2.go_right = false;
                                    break;
                                case "cross_u":
                                    player1.go_jump = false;
                                    player2.go_jump = false;
                                    break;
                                default: break;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Needs both firedoor and waterdoor objects in the scene. When both door flags are set, it
    /// activates each door's ps object and calls end two seconds later.
    /// </summary>
    public void check_door()
    {
		if(GameObject.Find("firedoor") != null && GameObject.Find("waterdoor") != null)
		{
			if(door1 && door2)
			{
				GameObject.Find("firedoor").GetComponent<DoorScript>().ps.SetActive(true);
				GameObject.Find("waterdoor").GetComponent<DoorScript>().ps.SetActive(true);
				Invoke("end",2f);
			}
		}
    }
    /// <summary>
    /// A level finished through the doors always completes with 3 stars.
    /// </summary>
    public void end()
    {
        Complete(true, 3);
    }

    /// <summary> Обработчик нажатия кнопки "назад". </summary>
    private new void OnBackClick()
    {
		if(!endgame)
		{
			if(zoomcamera)
			{
				zoomcamera = false;
				Camera.main.orthographicSize = 5;
				GameObject.Find("Main Camera").GetComponent<SmoothFollow>().enabled = true;
				GameObject.Find("UIController").GetComponent<UiControllerScript>().showUI();
				(GameObject.Find("CameraBtn").GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>("buttons/b_zoom_out");
			}else{
				showPause();
			}
		}
		else
		{
			MApplication.instance.LoadScene("Menu");
		}
	}

	void startGame()
	{
		startgame = true;
	}

    /// <summary>
    /// Loads the clip at sounds/ plus src from Resources (for example, "win" loads sounds/win) and
    /// plays it through sounds; if the clip is missing, nothing plays.
    /// </summary>
    public void audioPlay(string src)
    {
        audio = Resources.Load("sounds/" + src) as AudioClip;
        if (audio != null)
        {
            sounds.GetComponent<AudioSource>().clip = audio;
            sounds.play();
        }
    }
}
