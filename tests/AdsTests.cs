/*
 * Drives the main scene with scripted commands to check each rewarded-video offer: doubled
 * game-over earnings, doubled offline earnings, free store gems, wicket refills and a free
 * upgrade. Each test builds a game with Play.MainScene and feeds command strings to Play.Run,
 * whose returned text holds the toasts shown. It then checks SessionData counters and
 * IronSource.Agent.RewardedVideosWatched before calling Stop. Offline attempts, and where tested
 * attempts past the day cap, must show their toast and pay nothing.
 */
using System;
using TeltaNex;
using UISystem;
using Xunit;

namespace Tests
{
    public class AdsTests
    {
        /// <summary>
        /// A tap starts a play that has reached GameOver by 20 seconds later. The doubled collect
        /// is then tried three ways: past the cap, offline, and allowed.
        /// </summary>
        [Fact]
        public void GameOverDoublePaysTwiceTheEarningsOnceAndCountsTowardTheDayCap()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            Play.Run(game, "tap", "wait 20");
            Assert.Equal(GameState.GameOver, s.CurrentState());
            int cash = s.GetTotalCash(), earned = s.GetEarnedMoney();
            Assert.True(earned > 0);

            s.Reward_double_Cap_value = 6; // past Reward_Double_Count_Per_Day (5)
            // With the counter at 6 the offer is refused even while online, giving "No Video
            // available". The second call is made offline and gives the connectivity toast. Cash
            // stays unchanged after both calls.
            string shown = Play.Run(game, "call PopupGameOver OnCollectDouble", "network off", "call PopupGameOver OnCollectDouble", "network on");
            Assert.Contains("Toast: No Video available", shown);
            Assert.Contains("Toast: No Internet Connectivity", shown);
            Assert.Equal(cash, s.GetTotalCash());

            s.Reward_double_Cap_value = 5;
            // At 5 the video plays. The reward lands within the 3-second wait and adds twice the
            // game's earnings, so 40 earned would raise cash by 80. The counter also moves to 6.
            Play.Run(game, "call PopupGameOver OnCollectDouble", "wait 3");
            Assert.Equal(cash + 2 * earned, s.GetTotalCash());
            Assert.Equal(6, s.Reward_double_Cap_value);
            // Three attempts leave the watched count at 1, so the refused ones added nothing to
            // it.
            Assert.Equal(1, IronSource.Agent.RewardedVideosWatched);
            game.Stop();
        }

        [Fact]
        public void OfflineEarningDoublePaysTwiceTheOfflineMoney()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            EncryptedPrefs.SetInt("IsUpgradeShown", 1);
            // The saved time is written after focus is lost, ten minutes back. It is what the game
            // finds when focus returns, so the offline-earning popup opens with money to pay.
            game.Execute("focus false");
            EncryptedPrefs.SetString("sysString", DateTime.Now.AddMinutes(-10).ToString());
            Play.Run(game, "focus true", "wait 1");
            PopupOfflineEarning popup = ViewController.Instance.GetPopup<PopupOfflineEarning>(PopupName.OfflineEarning);
            Assert.True(popup.isActive);
            int cash = s.GetTotalCash(), money = s.GetOfflineMoney();
            Assert.True(money > 0);

            string shown = Play.Run(game, "network off", "call PopupOfflineEarning OnCollectDouble", "network on");
            Assert.Contains("Toast: No Internet Connectivity", shown);
            Assert.Equal(cash, s.GetTotalCash());

            // Online, the collect closes the popup once the video's reward arrives, and cash rises
            // by twice the offline money.
            Play.Run(game, "call PopupOfflineEarning OnCollectDouble", "wait 2");
            Assert.False(popup.isActive);
            Assert.Equal(cash + 2 * money, s.GetTotalCash());
            game.Stop();
        }

        [Fact]
        public void StoreFreeGemsVideoAddsDiamondsUntilTheDayCap()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            string shown = Play.Run(game, "call ViewController ShowPopup IAPStore", "network off", "call PopupIAPShop ViewAd", "network on");
            Assert.Contains("Toast: No Internet Connectivity", shown);

            // A fresh day's counter starts at 0 and the cap check is "> 5", so six videos pay.
            for (int i = 0; i < 6; i++)
                Play.Run(game, "call PopupIAPShop ViewAd");
            Assert.Equal(120, s.GetCoinCount());
            Assert.Equal(6, s.Free_Gems_Store_Cap_value);

            // The seventh is refused with the no-video toast, and neither the gems nor the watched
            // count (6) move.
            Assert.Contains("Toast: No Video available", Play.Run(game, "call PopupIAPShop ViewAd", "wait 1"));
            Assert.Equal(120, s.GetCoinCount());
            Assert.Equal(6, IronSource.Agent.RewardedVideosWatched);
            game.Stop();
        }

        [Fact]
        public void WatchWicketAdRefillsTheBallsToTheCurrentOversUntilTheDayCap()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            // With 3 balls left, the wicket holder opens the ad popup. Declining nothing, the
            // offline OnYes must leave 3.
            s.SetBallCount(3);
            string shown = Play.Run(game, "call ScreenMainMenu OnWicketHolder", "network off", "call PopupWatchWicketAd OnYes", "network on");
            Assert.Contains("Toast: No Internet Connectivity", shown);
            Assert.Equal(3, s.GetBallCount());

            // The reward sets the ball count to the total of 12 (two overs of six balls), not 3
            // plus 12.
            Assert.Contains("Toast: Congratulations you have earned 2 overs", Play.Run(game, "call PopupWatchWicketAd OnYes", "wait 1"));
            Assert.Equal(12, s.GetBallCount());
            Assert.Equal(12, s.GetTotalBallCount());
            Assert.Equal(1, s.Over_Ad_Cap_value);
            Assert.False(ViewController.Instance.GetPopup<PopupWatchWicketAd>(PopupName.WatchWicketAd).isActive);

            s.SetBallCount(3);
            s.Over_Ad_Cap_value = 4; // past Add_Over_Per_Day (3)
            // Past the cap of 3, the same path gives the no-video toast and the count stays 3.
            Assert.Contains("Toast: No Video available", Play.Run(game, "call ScreenMainMenu OnWicketHolder", "call PopupWatchWicketAd OnYes", "wait 1"));
            Assert.Equal(3, s.GetBallCount());
            game.Stop();
        }

        [Fact]
        public void UpgradeVideoRaisesTheLevelForFree()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            Play.Run(game, "call MoneyIncrementScript AddMoney", "call ModuleUpgrade OnSelectUpgrade power");
            // VideoRandomNumber is how many paid taps come before the panel offers the video. From
            // level 1, for example, 3 paid taps reach level 4.
            int paidTaps = UnityEngine.Object.FindObjectOfType<ModuleUpgrade>().VideoRandomNumber;
            for (int i = 0; i < paidTaps; i++)
                Play.Run(game, "call ModuleUpgrade OnApplyUpgrade power");

            // Offline the video offer falls back to a paid upgrade.
            int cash = s.GetTotalCash();
            // Offline, the video offer turns into a paid upgrade. The level becomes paidTaps + 2
            // and cash drops.
            Assert.Contains("Toast: No Internet Connectivity", Play.Run(game, "network off", "call ModuleUpgrade OnApplyUpgrade power", "network on"));
            Assert.Equal(paidTaps + 2, s.GetUpgradeLevel(Upgrade.Power));
            Assert.True(s.GetTotalCash() < cash);

            // Closing and opening the panel offers the video again; it upgrades without cash, and
            // only once its reward comes does it count toward an upgrade challenge.
            cash = s.GetTotalCash();
            // A power-upgrade challenge replaces the drawn ones, so its progress shows when the
            // video upgrade is counted.
            Challenge upgrades = new Challenge { obstacles = TypeOfAchievement.PowerUpgrade, amount = 10, targetTime = "" };
            game.Challenges.challenegeData.currentChallenges = new System.Collections.Generic.List<Challenge> { upgrades };
            // Selecting power twice closes and reopens the panel, which brings the video offer
            // back.
            Play.Run(game, "call ModuleUpgrade OnSelectUpgrade power", "call ModuleUpgrade OnSelectUpgrade power");
            // This is called directly, not through Play.Run, so no time passes and the reward has
            // not come yet; progress is still 0.
            UnityEngine.Object.FindObjectOfType<ModuleUpgrade>().OnApplyUpgrade("power"); // the video starts
            Assert.Equal(0, upgrades.progressValue);
            Play.Run(game, "wait 1");
            // After a second the reward lands. Progress becomes 1 and the level rises by one, with
            // cash untouched.
            Assert.Equal(1, upgrades.progressValue);
            Assert.Equal(paidTaps + 3, s.GetUpgradeLevel(Upgrade.Power));
            Assert.Equal(cash, s.GetTotalCash());
            Assert.Equal(1, IronSource.Agent.RewardedVideosWatched);

            // The panel then offers the paid upgrade at the new level's cost.
            UpgradeUI power = UnityEngine.Object.FindObjectOfType<ModuleUpgrade>().upgradeUI[(int)Upgrade.Power];
            Assert.Equal("Power [" + (paidTaps + 3) + "]", power.titleText.text);
            // The cost is read before the tap so the expected cash can be worked out. This tap
            // pays instead of playing a video, so the watched count stays 1.
            cash -= s.GetUpgradeCost(Upgrade.Power);
            Play.Run(game, "call ModuleUpgrade OnApplyUpgrade power");
            Assert.Equal(paidTaps + 4, s.GetUpgradeLevel(Upgrade.Power));
            Assert.Equal(cash, s.GetTotalCash());
            Assert.Equal(1, IronSource.Agent.RewardedVideosWatched);
            game.Stop();
        }
    }
}
