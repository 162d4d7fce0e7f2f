// Stand-in for Google Mobile Ads (an ad service, not rebuilt): a load marks an ad loaded at once, with no
// network; a banner shows when loaded, an interstitial when shown, and each prints what a player would see.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ad] banner shown at the " + position);
        }
    }

    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shows the loaded ad and uses it up.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("[ad] interstitial shown");
            loaded = false;
        }

        /// <summary>
        /// Releases the ad; a destroyed ad no longer shows.
        /// </summary>
        public void Destroy()
        {
            loaded = false;
        }
    }
}
