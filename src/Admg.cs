using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Asks once for a banner ad at the bottom of the screen and shows it.
/// </summary>
public class Admg : MonoBehaviour
{
    public static Admg Instance { get; set; }

    public string adUnitId;
    public BannerView bannerView { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void ShowBannerAd()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Banner failed to load: " + args.Message);
    }
}
