// Stand-in for the ad SDK's events: an interstitial is always loaded and showing one raises Impression then Closed; banner and cross-promo clicks are raised by the host or a test.
using System;
using UnityEngine;

namespace AMEvents
{
    public static class Ad
    {
        /// <summary>Raised when the user taps the cross-promo (the host or a test: SimulateCrossClick).</summary>
        public static event Action CrossClicked;

        public static void EnableCross(bool enable)
        {
            Debug.Log("Ad: cross-promo " + (enable ? "enabled" : "disabled"));
        }

        /// <summary>A tap on the cross-promo, as the host or a test makes it.</summary>
        public static void SimulateCrossClick()
        {
            Debug.Log("Ad: cross-promo clicked");
            Raise(CrossClicked);
        }

        /// <summary>Removes every subscriber and re-enables the banner (tests call it between tests).</summary>
        public static void Reset()
        {
            CrossClicked = null;
            Interstitial.Clear();
            Banner.Clear();
        }

        internal static void Raise(Action handlers)
        {
            if (handlers != null)
            {
                handlers();
            }
        }

        public static class Interstitial
        {
            public static event Action Impression;
            public static event Action Closed;
            // No video interstitial is ever shown here, so these two are never raised.
            public static event Action VideoImpression { add { } remove { } }
            public static event Action VideoFinished { add { } remove { } }

            /// <summary>An interstitial is always loaded here.</summary>
            public static bool IsInterstitialLoaded()
            {
                return true;
            }

            public static void ShowInterstitial()
            {
                Show("interstitial");
            }

            public static void ShowMandatoryInterstitial()
            {
                Show("mandatory interstitial");
            }

            internal static void Show(string kind)
            {
                Debug.Log("Ad: " + kind + " shown");
                Raise(Impression);
                Raise(Closed);
            }

            internal static void Clear()
            {
                Impression = null;
                Closed = null;
            }
        }

        public static class RewardedVideo
        {
            // No rewarded video is ever shown here, so these are never raised.
            public static event Action Impression { add { } remove { } }
            public static event Action Closed { add { } remove { } }
        }

        public static class Banner
        {
            public static event Action Click;

            /// <summary>True once DisableAd was called: the banner is no longer shown.</summary>
            public static bool Disabled { get; private set; }

            public static void DisableAd()
            {
                Debug.Log("Ad: banner disabled");
                Disabled = true;
            }

            /// <summary>A tap on the banner, as the host or a test makes it; a disabled banner is not there to tap.</summary>
            public static void SimulateClick()
            {
                if (Disabled)
                {
                    Debug.Log("Ad: banner click ignored, the banner is disabled");
                    return;
                }
                Debug.Log("Ad: banner clicked");
                Raise(Click);
            }

            internal static void Clear()
            {
                Click = null;
                Disabled = false;
            }
        }
    }

    public static class AMEvents
    {
        /// <summary>The app went inactive: the SDK shows an interstitial.</summary>
        public static void OnApplicationInactive()
        {
            Ad.Interstitial.Show("interstitial on application inactive");
        }
    }
}
