using System.Collections.Generic;

public static class Localization
{
    private static Dictionary<string, string> texts = new Dictionary<string, string>
    {
        { "win", "Level complete!" },
        { "lose", "Level failed" },
    };

    public static string getText(string key)
    {
        // Only "win" and "lose" exist; any other key throws KeyNotFoundException.
        return texts[key];
    }
}
