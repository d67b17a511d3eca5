/// <summary> The popup at the end of a level, won or lost. </summary>
public class MFinish : MPopup
{
}
