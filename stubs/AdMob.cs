// Stand-in for the AdMob Android plugin (AdMobAndroid, AdMobAndroidAd, AdMobAdPlacement).
using System;

public enum AdMobAndroidAd { Banner, IABBanner, IABLeader }

public enum AdMobAdPlacement { BOTTOM }

public static class AdMobAndroid
{
    public static void init(string publisherId)
    {
    }

    public static void createBanner(AdMobAndroidAd size, AdMobAdPlacement placement)
    {
        // Only prints; unlike the plugin, no banner is created or shown.
        Console.WriteLine("ad banner: " + size + " at " + placement);
    }

    public static void destroyBanner()
    {
        Console.WriteLine("ad banner removed");
    }
}
