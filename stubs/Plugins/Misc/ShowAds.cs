// Stand-in for the ad plug-in's ShowAds: there is no ad service here, so showAd shows nothing.
public static class ShowAds
{
    public static void showAd() { }
}
