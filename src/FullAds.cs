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
    /// Destroys the previous interstitial and loads a new one, so call again after each show to
    /// have the next one ready.
    /// </summary>
    public void LoadAds()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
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
    void OnDestroy()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }
    // Update is called once per frame
    void Update()
    {


    }
}
