using UnityEngine;

/// <summary> The pause popup. Resume closes it and gives control back to the active character. </summary>
public class MPause : MPopup
{
    /// <summary> True while a pause popup is open. </summary>
    public static bool shown;

    protected override void InitGui()
    {
        base.InitGui();
        shown = true;
        resumeBtn.onDown = (m) => { getSound("DownSnd").play(); };
        resumeBtn.onClick = (m) =>
        {
            getSound("UpSnd").play();
            MApplication.instance.pause = false;
            (Game.instance.activePlayer == 1 ? Game.instance.player1 : Game.instance.player2).enabled = true;
            GameObject.Find("Music").GetComponent<MMusic>().play();
            Destroy(gameObject);
        };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        shown = false;
    }
}
