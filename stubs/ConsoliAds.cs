// Stand-in for the ConsoliAds ad SDK: ads are "shown" at once and their events fire on a later frame; counters
// let a run or a test see what was shown. Offline (Application.internetReachability) no rewarded video loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum AdNetworkName { AdmobNative, FacebookNative }

public class ConsoliAds
{
    static ConsoliAds instance;
    public static ConsoliAds Instance => instance ??= new ConsoliAds();

    public static event Action onConsoliAdsInitializationSuccess;
    public static event Action<AdNetworkName> onNativeAdLoadedEvent;
    public static event Action onRewardedVideoAdShownEvent;

    readonly HashSet<int> loadedRewarded = new HashSet<int>();
    readonly Dictionary<int, AdNetworkName> nativeAds = new Dictionary<int, AdNetworkName>();

    public int shownRewarded { get; private set; }
    public int shownInterstitials { get; private set; }
    public int nativeAdShown { get; private set; }
    public int nativeAdGuiFrames { get; private set; }
    public bool bannerHidden { get; private set; }
    // Configured native ads by placement.
    public IReadOnlyDictionary<int, AdNetworkName> configuredNativeAds => nativeAds;

    // Forgets the instance and every subscriber (the engine's reset doesn't know this class).
    public static void Reset()
    {
        instance = null;
        onConsoliAdsInitializationSuccess = null;
        onNativeAdLoadedEvent = null;
        onRewardedVideoAdShownEvent = null;
    }

    static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

    public void initialize(bool userConsent) => Engine.NextFrame(() => onConsoliAdsInitializationSuccess?.Invoke());

    public void HideBanner() => bannerHidden = true;

    public bool IsInterstitialAvailable(int sceneIndex) => Online;

    public void ShowInterstitial(int sceneIndex)
    {
        if (IsInterstitialAvailable(sceneIndex)) shownInterstitials++;
    }

    public void LoadRewarded(int sceneIndex)
    {
        if (Online) loadedRewarded.Add(sceneIndex);
    }

    public bool IsRewardedVideoAvailable(int sceneIndex) => loadedRewarded.Contains(sceneIndex);

    // The video is used up; its "shown" event fires on the next frame.
    public void ShowRewardedVideo(int sceneIndex)
    {
        if (!loadedRewarded.Remove(sceneIndex)) return;
        shownRewarded++;
        Engine.NextFrame(() => onRewardedVideoAdShownEvent?.Invoke());
    }

    public void ConfigureAdmobNativeAd(int sceneIndex, GameObject adObject, string adSize1, string adSize2) =>
        nativeAds[sceneIndex] = AdNetworkName.AdmobNative;

    public void ConfigureFacebookNativeAd(int sceneIndex, GameObject adObject, Text advertiserName, Text socialContext,
        Text body, Text sponsored, Text status, GameObject mediaView, GameObject iconImage, Button callToActionButton) =>
        nativeAds[sceneIndex] = AdNetworkName.FacebookNative;

    // A configured native ad is shown; a Facebook one reports its load on the next frame.
    public void ShowNativeAd(int sceneIndex)
    {
        if (!nativeAds.TryGetValue(sceneIndex, out AdNetworkName network)) return;
        nativeAdShown++;
        if (network == AdNetworkName.FacebookNative) Engine.NextFrame(() => onNativeAdLoadedEvent?.Invoke(network));
    }

    public void onGUIForNativeAd(int sceneIndex) => nativeAdGuiFrames++;

    public void onDestroyForNativeAd(int sceneIndex) => nativeAds.Remove(sceneIndex);
}
