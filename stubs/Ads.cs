// Stand-in for the ad networks' SDKs, Heyzap and Chartboost: an ad is always ready, and showing
// one prints a line instead of playing it.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options) { }
    }

    public static class HZIncentivizedAd
    {
        public static void Fetch() { }

        public static bool IsAvailable() { return true; }

        public static void Show() { Console.WriteLine("ad: rewarded video shown"); }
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
