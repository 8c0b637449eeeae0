/*
 * Declares the platform client contracts for Google Mobile Ads native ads. A custom template
 * client gives its id, image bytes and text by asset key, and records clicks and impressions. An
 * ad loader client loads a request and reports the outcome through events.
 */
namespace GoogleMobileAds.Common
{
    #region CustomNativeTemplates

    using System;
    using System.Collections.Generic;
    using GoogleMobileAds.Api;

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
    #endregion

    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
