/*
 * Sets up a pause popup: it pauses the app, stops music, moves itself to the camera's position
 * while keeping its own depth, wires the optional menu, replay and settings buttons, puts its
 * renderers in the popup sorting layer, and scales the background to cover the view.
 */
using UnityEngine;

public class MPopup : MScene 
{
	public MLabel		 label;
	
	public MButton		 menuBtn;
	public MButton		 resumeBtn;
	public MButton		 replayBtn;
	public MButton 		 settingBtn;
	
	public GameObject 	 setting;
	public MPopup() : base() {}
	
    protected override void InitGui() 
	{	
		base.InitGui();		
		
		MApplication.instance.pause = true;
		MMusic.stopAll();	
		
		Vector3 pos = Camera.main.transform.position;
		pos.z = this.transform.position.z;
		this.transform.position = pos;	
		
		MSprite sprite;
		
		if(menuBtn != null) 
		{
			// Menu and replay both restart the Music object's track and clear iTweenPath.paths
			// before changing scene.
			menuBtn.onDown 	= delegate (MButton m) { getSound("DownSnd").play(); };
			menuBtn.onClick = delegate (MButton m) { 
				GameObject.Find("Music").GetComponent<MMusic>().play();
				getSound("UpSnd").play();
				iTweenPath.paths.Clear();
				MApplication.instance.LoadScene("Menu");
			};
		}
		
		if(replayBtn != null) 
		{
			replayBtn.onDown 	= delegate (MButton m) { getSound("DownSnd").play(); };
			replayBtn.onClick = delegate (MButton m) { 
				GameObject.Find("Music").GetComponent<MMusic>().play();
				getSound("UpSnd").play();
				iTweenPath.paths.Clear();
				Application.LoadLevel(Application.loadedLevelName);
			};
		}
		
		if(settingBtn != null) 
		{
			settingBtn.onDown 	= delegate (MButton m) { getSound("DownSnd").play(); };
			settingBtn.onClick = delegate (MButton m) 
			{
				getSound("UpSnd").play();
				// This reads the popup's collider at click time, so the settings object gets the
				// 30x30 size set at the end of InitGui.
				setting.SetActive(true);
				setting.GetComponent<BoxCollider2D>().size = this.GetComponent<BoxCollider2D>().size;
			};
		}

		back.GetComponent<Renderer>().sortingLayerName = "popup";
		back.GetComponent<Renderer>().sortingOrder = 4;
	
		label.GetComponent<Renderer>().sortingLayerName = back.GetComponent<Renderer>().sortingLayerName;
		// One above the background, so the label draws over it.
		label.GetComponent<Renderer>().sortingOrder = back.GetComponent<Renderer>().sortingOrder + 1;
		
		if(menuBtn != null) {
			menuBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		}
		
		if(resumeBtn != null) {
			resumeBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		}
		
		if(replayBtn != null) {
			replayBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		}
		
		if(settingBtn != null) {
			settingBtn.GetComponent<Renderer>().sortingLayerName = "popup";
		}
		
		
		if( back != null ) 
		{
			sprite = back.GetComponent(typeof(MSprite)) as MSprite;
			sprite.scaleY = sprite.scaleX = 1;
			// Taking the larger of the two ratios, with scale first set to 1, makes the sprite
			// cover the whole view; a 20x10 view and a 10x10 sprite give max(2, 1) = 2.
			sprite.scaleY = sprite.scaleX = Mathf.Max(MApplication.instance.worldViewArea.width / sprite.width,
													MApplication.instance.worldViewArea.height / sprite.height);
			sprite.x = MApplication.instance.worldViewArea.center.x;
			sprite.y = MApplication.instance.worldViewArea.center.y;
		}
		
		this.GetComponent<BoxCollider2D>().size = new Vector2(30, 30);
    } 	
}
