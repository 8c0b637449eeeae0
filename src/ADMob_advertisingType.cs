/*
 * Lists the AdMob ad placements the game distinguishes: banners, interstitial, video.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using Firebase.Analytics;

public enum ADMob_advertisingType
{
    banner_top,
    banner_quit,

    interstitial,
    video,
}
