// Stand-in for the ad and events SDK (namespace AMEvents), which cannot be had here: it shows no ads;
// the host and the tests raise its events with the Raise calls, which are not the SDK's.
using System;

namespace AMEvents
{
    public class AMEvents
    {
        private static bool showStartPopup;

        public static event Action<string, float> ChangeStatus;
        public static event Action EndShowStatus;
        public static string[] states;
        public static bool show;

        /// <summary> False unless the host or a test says the start popup shows. </summary>
        public static bool isShowStartPopup() => showStartPopup;

        public static void SetStatus(string[] states, bool show)
        {
            AMEvents.states = states;
            AMEvents.show = show;
        }

        public static void SetShowStartPopup(bool value) => showStartPopup = value;
        public static void RaiseChangeStatus(string state, float speed) => ChangeStatus?.Invoke(state, speed);
        public static void RaiseEndShowStatus() => EndShowStatus?.Invoke();
    }

    public class Ad
    {
        public static class Banner
        {
            public static event Action Click;
            public static void RaiseClick() => Click?.Invoke();
        }

        public static class Interstitial
        {
            public static event Action Impression;
            public static void RaiseImpression() => Impression?.Invoke();
        }
    }
}
