/*
 * Main menu: SettingsBtn opens Settings, and PlayBtn starts the tutorial at level 0 until
 * Game.InitGui sets first_launch, then opens level selection.
 */
using UnityEngine;

public class Menu : MScene
{
	protected override void InitGui()
    {	
        base.InitGui();
        getButton("SettingsBtn").onClick = (a) => 
        { 
			getSound("UpSnd").play();
			MApplication.instance.LoadScene("Settings");
		};
		
        getButton("SettingsBtn").onDown = (a) => { getSound("DownSnd").play(); };
        getButton("PlayBtn").onClick = (a) => 
        { 
			getSound("UpSnd").play();
			if(MApplication.instance.profile.first_launch == 0)
			{
				MApplication.instance.currentLevel = 0;
				MApplication.instance.LoadScene("Tutorial");
			}else{
				MApplication.instance.LoadScene("Selecter");
			}
		};
        getButton("PlayBtn").onDown = (a) => { getSound("DownSnd").play(); };
    }
}
