/// <summary> A button of the level grid, showing the stars won on its level. </summary>
public class MLevelButton : MButton
{
    public int stars;

    public void SetStars(int count)
    {
        stars = count;
    }
}
