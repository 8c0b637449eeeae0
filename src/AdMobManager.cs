using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Loads and shows the ads: the lobby's top banner, the quit banner (quit and pause popups), the
/// interstitial between stages and the rewarded video. Each ad unit is named after its type.
/// </summary>
public class AdMobManager
{
    private static AdMobManager instance = null;
    public static AdMobManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new AdMobManager();
            }
            return instance;
        }
    }

    private BannerView bannerTop;
    private BannerView bannerQuit;
    private InterstitialAd interstitial;

    // Runs once, when the video being shown earns its reward; a video closed early drops it.
    private Action rewardCallback;

    private AdMobManager()
    {
        RewardBasedVideoAd.Instance.OnAdRewarded += OnVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed += OnVideoClosed;
    }

    /// <summary>
    /// Loads every ad; called again after a cloud load, which loads them anew.
    /// </summary>
    public void Init()
    {
        RequestAd(ADMob_advertisingType.banner_top);
        RequestAd(ADMob_advertisingType.banner_quit);
        RequestAd(ADMob_advertisingType.interstitial);
        RequestAd(ADMob_advertisingType.video);
    }

    /// <summary>
    /// Loads the next ad of this type. A banner being shown is hidden and replaced by a fresh one.
    /// </summary>
    public void RequestAd(ADMob_advertisingType type)
    {
        AdRequest request = new AdRequest.Builder().Build();
        switch (type)
        {
            case ADMob_advertisingType.banner_top:
                bannerTop = LoadBanner(bannerTop, type, AdSize.Banner, AdPosition.Top, request);
                break;
            case ADMob_advertisingType.banner_quit:
                bannerQuit = LoadBanner(bannerQuit, type, AdSize.MediumRectangle, AdPosition.Center, request);
                break;
            case ADMob_advertisingType.interstitial:
                interstitial = new InterstitialAd(type.ToString());
                interstitial.OnAdClosed += (sender, e) => RequestAd(ADMob_advertisingType.interstitial);
                interstitial.LoadAd(request);
                break;
            case ADMob_advertisingType.video:
                RewardBasedVideoAd.Instance.LoadAd(request, type.ToString());
                break;
        }
    }

    /// <summary>
    /// Shows the loaded ad of this type. For the video, callback runs when its reward is earned;
    /// an ad not loaded yet is requested instead.
    /// </summary>
    public void ShowAd(ADMob_advertisingType type, Action callback = null)
    {
        switch (type)
        {
            case ADMob_advertisingType.banner_top:
                bannerTop.Show();
                break;
            case ADMob_advertisingType.banner_quit:
                bannerQuit.Show();
                break;
            case ADMob_advertisingType.interstitial:
                if (interstitial.IsLoaded())
                    interstitial.Show();
                else
                    RequestAd(type);
                break;
            case ADMob_advertisingType.video:
                if (RewardBasedVideoAd.Instance.IsLoaded())
                {
                    rewardCallback = callback;
                    RewardBasedVideoAd.Instance.Show();
                }
                else
                {
                    RequestAd(type);
                }
                break;
        }
    }

    private BannerView LoadBanner(BannerView old, ADMob_advertisingType type, AdSize size, AdPosition position, AdRequest request)
    {
        if (old != null)
        {
            old.Destroy();
        }
        BannerView banner = new BannerView(type.ToString(), size, position);
        banner.LoadAd(request);
        return banner;
    }

    private void OnVideoRewarded(object sender, Reward reward)
    {
        Action callback = rewardCallback;
        rewardCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void OnVideoClosed(object sender, EventArgs e)
    {
        rewardCallback = null;
        RequestAd(ADMob_advertisingType.video);
    }
}
