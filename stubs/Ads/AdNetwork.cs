// Stand-in for the ad network that AD_Manager and AdmobManager call. It shows nothing: it keeps
// whether the banner is shown and an interstitial that loads and is shown, and reports each
// rewarded ad as watched to the end.
using System;

public static class AdNetwork
{
    public static bool IsBannerShown { get; private set; }
    public static bool IsInterstitialLoaded { get; private set; }
    public static int InterstitialsShown { get; private set; }
    public static int RewardedAdsShown { get; private set; }

    public static void Initialize()
    {
        IsBannerShown = false;
        IsInterstitialLoaded = false;
        InterstitialsShown = 0;
        RewardedAdsShown = 0;
    }

    public static void ShowBanner()
    {
        IsBannerShown = true;
    }

    public static void HideBanner()
    {
        IsBannerShown = false;
    }

    public static void LoadInterstitial()
    {
        IsInterstitialLoaded = true;
    }

    // Shows the loaded interstitial; none is shown when none is loaded.
    public static void ShowInterstitial()
    {
        if (!IsInterstitialLoaded)
            return;
        IsInterstitialLoaded = false;
        InterstitialsShown++;
    }

    // onClosed(true): the ad was watched to the end.
    public static void ShowRewardedAd(Action<bool> onClosed)
    {
        RewardedAdsShown++;
        onClosed(true);
    }
}
