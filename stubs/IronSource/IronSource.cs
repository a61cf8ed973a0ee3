// Stand-in for the ironSource mediation SDK (IronSource.Agent). Nothing is drawn and no network is
// used: init makes a rewarded video available; a banner, once loaded, is shown, hidden or destroyed
// (printed); an interstitial loads, and showing it opens and closes it; showing a rewarded video
// counts as watched: opened, started, ended, rewarded (placement "DefaultRewardedVideo") and closed
// are raised, on a later frame, through IronSourceEvents. Before init no ad is available.
using StandIns;
using UnityEngine;

public class IronSource
{
    static IronSource agent = new IronSource();

    bool initialized;
    bool bannerLoaded;
    bool bannerShown;
    bool interstitialReady;
    bool showing;

    public static IronSource Agent
    {
        get { return agent; }
    }

    /// <summary>Stand-in only: whether a banner is on screen.</summary>
    public bool BannerVisible
    {
        get { return bannerLoaded && bannerShown; }
    }

    /// <summary>Stand-in only: how many rewarded videos were watched to the end.</summary>
    public int RewardedVideosWatched { get; private set; }

    public void init(string appKey)
    {
        bool wasInitialized = initialized;
        initialized = true;
        Debug.Log("ironSource: initialized with app key " + appKey);
        if (!wasInitialized)
        {
            SdkCallbacks.Later(() => IronSourceEvents.RewardedAvailabilityChanged(true));
        }
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        if (!initialized)
        {
            SdkCallbacks.Later(() => IronSourceEvents.BannerLoadFailed(new IronSourceError(508, "ironSource is not initialized")));
            return;
        }
        bannerLoaded = true;
        bannerShown = true;
        Debug.Log("ironSource: banner " + size.Description + " loaded at the " + position.ToString().ToLowerInvariant() + " and shown");
        SdkCallbacks.Later(IronSourceEvents.BannerLoaded);
    }

    public void displayBanner()
    {
        bannerShown = true;
        Debug.Log(bannerLoaded ? "ironSource: banner shown" : "ironSource: displayBanner: no banner loaded");
    }

    public void hideBanner()
    {
        bannerShown = false;
        Debug.Log("ironSource: banner hidden");
    }

    public void destroyBanner()
    {
        bannerLoaded = false;
        bannerShown = false;
        Debug.Log("ironSource: banner destroyed");
    }

    public void loadInterstitial()
    {
        if (!initialized)
        {
            SdkCallbacks.Later(() => IronSourceEvents.InterstitialLoadFailed(new IronSourceError(508, "ironSource is not initialized")));
            return;
        }
        SdkCallbacks.Later(() =>
        {
            interstitialReady = true;
            IronSourceEvents.InterstitialReady();
        });
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady || showing)
        {
            SdkCallbacks.Later(() => IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No interstitial loaded")));
            return;
        }
        interstitialReady = false;
        showing = true;
        Debug.Log("ironSource: interstitial shown");
        SdkCallbacks.Later(() =>
        {
            try
            {
                IronSourceEvents.InterstitialOpened();
                IronSourceEvents.InterstitialShowSucceeded();
            }
            finally
            {
                showing = false;
            }
            IronSourceEvents.InterstitialClosed();
        });
    }

    public bool isRewardedVideoAvailable()
    {
        return initialized && !showing;
    }

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            SdkCallbacks.Later(() => IronSourceEvents.RewardedShowFailed(new IronSourceError(509, "No rewarded video available")));
            return;
        }
        showing = true;
        Debug.Log("ironSource: rewarded video shown");
        SdkCallbacks.Later(() =>
        {
            try
            {
                IronSourceEvents.RewardedOpened();
                IronSourceEvents.RewardedStarted();
                IronSourceEvents.RewardedEnded();
                RewardedVideosWatched++;
                Debug.Log("ironSource: rewarded video watched");
                IronSourceEvents.Rewarded(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
            }
            finally
            {
                showing = false;
            }
            IronSourceEvents.RewardedClosed();
        });
    }

    internal static void Reset()
    {
        agent = new IronSource();
        IronSourceEvents.Reset();
    }
}
