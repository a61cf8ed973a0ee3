using UISystem;

namespace TeltaNex
{
    /// <summary>
    /// The game's ads front: banners, interstitials and rewarded videos, through IronSourceManager
    /// and the ironSource agent. Once NoAds is bought no banner or interstitial shows; rewarded videos
    /// stay, since the player asks for them.
    /// </summary>
    public class AdsManager : Singleton<AdsManager>
    {
        bool bannerLoaded;

        bool IsNoAds()
        {
            return Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.NoAds) > 0;
        }

        public void ShowBannerAd(BannerID bannerID)
        {
            if (IsNoAds())
            {
                Singleton<IronSourceManager>.Instance.HideBanner();
                return;
            }

            // ironSource shows a banner as soon as it has loaded, so the first request loads it.
            if (!bannerLoaded)
            {
                bannerLoaded = true;
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
            }
            else
            {
                Singleton<IronSourceManager>.Instance.ShowBanner();
            }
        }

        public void ShowIntertestialAd(IntertestialAdID intertestialAdID)
        {
            if (IsNoAds())
                return;

            Singleton<IronSourceManager>.Instance.ShowIntertestial();
        }

        public bool VideoAdAvailablity(RewardedVideoID rewardedVideoID)
        {
            return IronSource.Agent.isRewardedVideoAvailable();
        }

        /// <summary>
        /// popupName picks the reward that IronSourceManager pays when the video has been watched.
        /// </summary>
        public void ShowRewardedVideoAd(RewardedVideoID rewardedVideoID, PopupName popupName)
        {
            Singleton<IronSourceManager>.Instance.ShowRewardedVideo(popupName);
        }
    }
}
