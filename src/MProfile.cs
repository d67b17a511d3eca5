using System.Collections.Generic;

/// <summary>
/// The player's progress: whether a level was ever started, the score, the number of open levels and
/// the stars won on each level.
/// </summary>
public class MProfile
{
    public int first_launch = 0;
    public int score = 0;
    public int maxLevels = 1;
    private Dictionary<int, int> stars = new Dictionary<int, int>();

    public int getStars(int level)
    {
        int count;
        stars.TryGetValue(level, out count);
        return count;
    }

    public void setStars(int level, int count)
    {
        stars[level] = count;
    }
}
