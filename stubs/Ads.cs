// Stand-in for the ad networks' SDKs, Heyzap and Chartboost: an ad is always ready, and showing
// one prints a line instead of playing it. A rewarded video reports itself watched to its end to its
// display listener; only a test's own call may have it skipped.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options) { }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener displayListener;

        /// <summary>Whether a shown video is closed before its end; set by tests alone.</summary>
        internal static bool skipped;

        public static void Fetch() { }

        public static bool IsAvailable() { return true; }

        public static void SetDisplayListener(AdDisplayListener listener) { displayListener = listener; }

        public static void Show()
        {
            Console.WriteLine("ad: rewarded video shown");
            if (displayListener != null) displayListener(skipped ? "incentivized_result_incomplete" : "incentivized_result_complete", null);
        }
    }

    public static class HZInterstitialAd
    {
        public static bool IsAvailable() { return true; }

        public static void Show() { Console.WriteLine("ad: interstitial shown"); }
    }
}

namespace ChartboostSDK
{
    public enum CBLocation { Default }

    public static class Chartboost
    {
        public static void cacheInterstitial(CBLocation location) { }

        public static void showInterstitial(CBLocation location) { Console.WriteLine("ad: interstitial shown"); }
    }
}
