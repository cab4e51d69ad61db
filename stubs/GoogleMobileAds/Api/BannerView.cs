// Stand-in for the mobile ads plug-in's API that the game calls. There is no ad network here:
// a banner never loads, and LoadAd reports that through OnAdFailedToLoad.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public bool Shown { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad network here." });
        }

        public void Show()
        {
            Shown = true;
        }
    }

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
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class CustomNativeTemplateAd
    {
    }
}
