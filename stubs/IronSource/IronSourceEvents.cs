// Stand-in for the ironSource SDK's static events (IronSourceEvents): the banner, interstitial and
// rewarded-video events for which IronSourceManager.cs has handlers. The IronSource stand-in raises
// them on the main loop, on a later frame.
using System;

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    /// <summary>
    /// This and the next three events are never raised here, as no banner is drawn; the ironSource
    /// SDK raises them on banner clicks and the screens they open.
    /// </summary>
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    /// <summary>
    /// Never raised here; the ironSource SDK raises it when an interstitial is clicked.
    /// </summary>
    public static event Action onInterstitialAdClickedEvent;

    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void BannerLoaded() { if (onBannerAdLoadedEvent != null) onBannerAdLoadedEvent(); }
    internal static void BannerLoadFailed(IronSourceError error) { if (onBannerAdLoadFailedEvent != null) onBannerAdLoadFailedEvent(error); }

    internal static void InterstitialReady() { if (onInterstitialAdReadyEvent != null) onInterstitialAdReadyEvent(); }
    internal static void InterstitialLoadFailed(IronSourceError error) { if (onInterstitialAdLoadFailedEvent != null) onInterstitialAdLoadFailedEvent(error); }
    internal static void InterstitialOpened() { if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent(); }
    internal static void InterstitialShowSucceeded() { if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent(); }
    internal static void InterstitialClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }
    internal static void InterstitialShowFailed(IronSourceError error) { if (onInterstitialAdShowFailedEvent != null) onInterstitialAdShowFailedEvent(error); }

    internal static void RewardedAvailabilityChanged(bool available) { if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available); }
    internal static void RewardedOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    internal static void RewardedStarted() { if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent(); }
    internal static void RewardedEnded() { if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent(); }
    internal static void Rewarded(IronSourcePlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
    internal static void RewardedClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void RewardedShowFailed(IronSourceError error) { if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error); }

    internal static void Reset()
    {
        onBannerAdLoadedEvent = null;
        onBannerAdLoadFailedEvent = null;
        onBannerAdClickedEvent = null;
        onBannerAdScreenPresentedEvent = null;
        onBannerAdScreenDismissedEvent = null;
        onBannerAdLeftApplicationEvent = null;
        onInterstitialAdReadyEvent = null;
        onInterstitialAdLoadFailedEvent = null;
        onInterstitialAdOpenedEvent = null;
        onInterstitialAdClosedEvent = null;
        onInterstitialAdShowSucceededEvent = null;
        onInterstitialAdShowFailedEvent = null;
        onInterstitialAdClickedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdStartedEvent = null;
        onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
    }
}
