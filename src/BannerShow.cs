/*
 * Creates and loads a bottom smart banner once per app run, keeping the first instance across
 * scene loads and destroying any later copy, so no second banner is requested.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;
public class BannerShow : MonoBehaviour
{
    public static BannerShow Instance;
    public BannerView bannerView;
    // Use this for initialization
    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            bannerView = new BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom
              );
            AdRequest request = new AdRequest.Builder().Build();

            bannerView.LoadAd(request);
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
}
