/*
 * Wraps the ironSource ad SDK for banners, interstitials and rewarded videos. Start initializes
 * the SDK with AppKey, hooks each ad callback to a handler in this class and loads the first
 * interstitial. Most handlers only log. The interstitial close handler loads the next ad, and the
 * rewarded handler runs the delegate chosen by ShowRewardedVideo. A reward therefore flows from a
 * ShowRewardedVideo call, through the SDK, back into a popup's or the upgrade module's reward
 * method.
 */
using TeltaNex;
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    public class IronSourceManager : Singleton<IronSourceManager>
    {

        /// <summary>
        /// Signature of the reward methods on popups and the upgrade module. ShowRewardedVideo
        /// stores one of them in rewardedActions.
        /// </summary>
        public delegate void OnRewardedActions();

        public string AppKey;

        /// <summary>
        /// Set to the popup name only when ShowRewardedVideo gets as far as asking the SDK to show
        /// a video.
        /// </summary>
        public PopupName currentReward;

        /// <summary>
        /// The reward to grant when the SDK reports the video as rewarded. It is a single slot, so
        /// each ShowRewardedVideo call with a rewarded popup name replaces the previous one.
        /// </summary>
        OnRewardedActions rewardedActions;
        // Start is called before the first frame update
        public void Start()
        {
            // The agent is initialized before the handlers are attached and before the first
            // interstitial load is requested.
            IronSource.Agent.init(AppKey);

            IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
            IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
            IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
            IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
            IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
            IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

            // Preloads an interstitial so the first ShowIntertestial call can find one ready.
            IronSource.Agent.loadInterstitial();
        }

        #region BANNER ADS

        void BannerAdLeftApplicationEvent()
        {
            Debug.Log("Left application");
        }
        void BannerAdScreenPresentedEvent()
        {
            Debug.Log("banner ad presented");
        }
        void BannerAdScreenDismissedEvent()
        {
            Debug.Log("banner ad dismissed");
        }

        void BannerAdClickedEvent()
        {
            Debug.Log("banner ad Clicked");
        }

        void BannerAdLoadFailedEvent(IronSourceError error)
        {
            Debug.Log("banner ad Failed to load");
        }

        void BannerAdLoadedEvent()
        {
            Debug.Log("banner ad loaded");
        }

        public void ShowBanner()
        {
            // Banner display, hiding and destruction pass straight to the SDK, with no state kept
            // here.
            IronSource.Agent.displayBanner();
        }

        public void HideBanner()
        {
            IronSource.Agent.hideBanner();
        }

        public void DestroyBanner()
        {
            IronSource.Agent.destroyBanner();
        }
        #endregion

        #region INTERTESTIAL ADS

        void InterstitialAdClosedEvent()
        {
            Debug.Log("Intertestial Closed");
            // Loads the next interstitial as soon as one closes, so another can be ready for the
            // next ShowIntertestial call.
            IronSource.Agent.loadInterstitial();
        }
        void InterstitialAdOpenedEvent()
        {
            Debug.Log("Intertestial Opened");
        }
        void InterstitialAdClickedEvent()
        {
            Debug.Log("Intertestial Clicked");
        }
        void InterstitialAdShowFailedEvent(IronSourceError error)
        {
            Debug.Log("Intertestial Show failed");
        }
        void InterstitialAdShowSucceededEvent()
        {
            Debug.Log("Intertestial Showed");
        }
        void InterstitialAdLoadFailedEvent(IronSourceError error)
        {
            Debug.Log("Intertestial Failed");
        }
        void InterstitialAdReadyEvent()
        {
            Debug.Log("Intertestial Ready");
        }

        public void ShowIntertestial()
        {
            // If none is ready, no ad shows on this call. A load is started instead so a later
            // call can show one.
            if (IronSource.Agent.isInterstitialReady())
                IronSource.Agent.showInterstitial();
            else
                IronSource.Agent.loadInterstitial();
        }
        #endregion

        #region REWARDED VIDEOS

        void RewardedVideoAdShowFailedEvent(IronSourceError error)
        {
            Debug.Log("Failed");
        }
        /// <summary>
        /// rewardedActions is null until ShowRewardedVideo has been called with a popup that has a
        /// reward; invoking it before then throws.
        /// </summary>
        void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
        {
            rewardedActions();
            Debug.Log("Rewarded");
        }
        void RewardedVideoAdEndedEvent()
        {
            Debug.Log("Video Ended");
        }
        void RewardedVideoAdStartedEvent()
        {
            Debug.Log("Video Started");
        }
        void RewardedVideoAvailabilityChangedEvent(bool available)
        {
            Debug.Log("Video Availablity changed");
        }
        void RewardedVideoAdClosedEvent()
        {
            Debug.Log("Video Closed");
        }
        void RewardedVideoAdOpenedEvent()
        {
            Debug.Log("Video Opened");
        }
        public void ShowRewardedVideo(PopupName popupName)
        {
            // The reward delegate is chosen before the availability check, so it is set even when
            // no video then plays.
            switch (popupName)
            {
                case PopupName.GameOver:
                    rewardedActions = Singleton<ViewController>.Instance.GetPopup<PopupGameOver>(PopupName.GameOver).DoubleReward;
                    break;
                case PopupName.OfflineEarning:
                    rewardedActions = Singleton<ViewController>.Instance.GetPopup<PopupOfflineEarning>(PopupName.OfflineEarning).DoubleReward;
                    break;
                case PopupName.IAPStore:
                    rewardedActions = Singleton<ViewController>.Instance.GetPopup<PopupIAPShop>(PopupName.IAPStore).AddReward;
                    break;
                case PopupName.WatchWicketAd:
                    rewardedActions = Singleton<ViewController>.Instance.GetPopup<PopupWatchWicketAd>(PopupName.WatchWicketAd).FillWicketBar;
                    break;
                // Info is ModuleUpgrade's free upgrade video.
                case PopupName.Info:
                    // The cast expects the main menu's upgrades member to be a ModuleUpgrade.
                    // Otherwise it throws InvalidCastException before any video is requested.
                    rewardedActions = ((ModuleUpgrade)Singleton<ViewController>.Instance.GetScreen<ScreenMainMenu>(ScreenName.Main).upgrades).ApplyUpgrade;
                    break;
                // Other popup names have no reward and leave the previous delegate in place.
                default:
                    break;
            }

            // A video shows only when the device has some network and the SDK reports one
            // available. Otherwise only a log line is written and no reward follows.
            if (Application.internetReachability != NetworkReachability.NotReachable && IronSource.Agent.isRewardedVideoAvailable())
            {
                currentReward = popupName;
                Debug.Log("Video is available");
                IronSource.Agent.showRewardedVideo();
            }
            else
            {
                Debug.Log("Video is not available");
            }
        }
        #endregion
    }
}
