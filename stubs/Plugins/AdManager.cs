// Stands in for the ad network: keeps and logs the banner and full-screen ads shown; once ad removal is bought it shows nothing.
using UnityEngine;

public class AdManager : Singleton<AdManager>
{
    public enum BannerPosition
    {
        TOP,
        BOTTOM,
    }

    public bool bannerShown;
    public int fullScreenAdsShown;

    public void ShowBannerAds(BannerPosition position)
    {
        bannerShown = !GameSetting.IsPurchasedIAB();
        if (!bannerShown)
            return;
        Debug.Log("Ad: banner at " + position);
    }

    public void HideBannerAds()
    {
        bannerShown = false;
        Debug.Log("Ad: banner hidden");
    }

    public void ShowFullScreenAds()
    {
        if (GameSetting.IsPurchasedIAB())
            return;
        fullScreenAdsShown++;
        Debug.Log("Ad: full-screen ad");
    }
}
