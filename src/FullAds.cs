using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine;

public class FullAds : MonoBehaviour
{
    private InterstitialAd interstitial;
    // Use this for initialization

    void Start()
    {
        LoadAds();
    }

    /// <summary>
    /// Replaces the previous interstitial, so call again after each show to have the next one
    /// ready.
    /// </summary>
    public void LoadAds()
    {
        interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID");
        AdRequest request = new AdRequest.Builder()
                .Build();

        interstitial.LoadAd(request);

    }

    public void ShowAds()
    {
        // Does nothing if the ad has not finished loading.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();

        }

    }
    // Update is called once per frame
    void Update()
    {


    }
}
