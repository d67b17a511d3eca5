using System;

/// <summary> A sprite that takes presses. A disabled button ignores them. </summary>
public class MButton : MSprite
{
    public Action<MButton> onDown;
    public Action<MButton> onClick;
    public bool enable = true;

    void OnMouseDown()
    {
        if (enable && onDown != null)
        {
            onDown(this);
        }
    }

    void OnMouseUpAsButton()
    {
        if (enable && onClick != null)
        {
            onClick(this);
        }
    }
}
