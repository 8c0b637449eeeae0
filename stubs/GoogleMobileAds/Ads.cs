// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): headless, no network; an ad loads at once and showing it is logged.
using System;
using UnityEngine;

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

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return Width + "x" + Height;
        }
    }

    public enum AdPosition
    {
        Top,
        Center,
    }

    public class BannerView
    {
        private string adUnitId;
        private AdSize adSize;
        private AdPosition position;
        private bool loaded;
        private bool visible;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        /// <summary>
        /// Marks the banner ready at once and ignores the request, where the SDK loads over the
        /// network and is ready only later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Show()
        {
            if (loaded && !visible)
            {
                visible = true;
                Debug.Log("Ad shown: banner " + adUnitId + " " + adSize + " at " + position);
            }
        }

        public void Hide()
        {
            if (visible)
            {
                visible = false;
                Debug.Log("Ad hidden: banner " + adUnitId);
            }
        }

        public void Destroy()
        {
            Hide();
            loaded = false;
        }
    }

    public class InterstitialAd
    {
        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Ready at once with the request ignored, unlike the SDK's network load.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The player closes the ad at once.
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("Ad shown: interstitial " + adUnitId);
            // Raised synchronously inside Show, where the SDK raises it only after the player
            // dismisses the ad.
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = null;
        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        private string adUnitId;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public bool IsLoaded()
        {
            return adUnitId != null;
        }

        // The video plays to its end, earns the ad unit's reward (one "Reward") and closes.
        public void Show()
        {
            if (adUnitId == null)
            {
                return;
            }
            // Fixed amount and type, where the SDK takes the reward from the ad unit's settings.
            Reward reward = new Reward { Type = "Reward", Amount = 1 };
            Debug.Log("Ad shown: rewarded video " + adUnitId + ", reward " + reward.Amount + " " + reward.Type);
            adUnitId = null;
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, reward);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
