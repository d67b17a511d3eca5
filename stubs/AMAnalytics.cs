// Stand-in for the analytics SDK (AMAnalytics), which cannot be had here: each event is printed as one
// line instead of being sent.
using UnityEngine;

namespace AMAnalytics
{
    public static class EventManager
    {
        public static void StartLevel(string level, string mode) => Debug.Log("analytics: StartLevel " + level + " " + mode);
        public static void LevelWin(string level, string mode) => Debug.Log("analytics: LevelWin " + level + " " + mode);
        public static void LevelLose(string level, string mode) => Debug.Log("analytics: LevelLose " + level + " " + mode);
        public static void GameOver(string mode) => Debug.Log("analytics: GameOver " + mode);
    }
}
