/*
 * Checks the challenge system through the main scene. It covers the three drawn challenges and the
 * five-step main challenge in the popup, which game events advance which challenge, claiming
 * diamonds, the wait before a claimed challenge is replaced, unlocking the next ball, and saving,
 * reloading and resetting. Most tests put known challenges from C and Known in place of the drawn
 * list. They raise events through ChallengesHandler or Play.Run commands, then read the popup
 * rows, the main-menu marker and ChallengeSaveData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeltaNex;
using UISystem;
using Xunit;
using T = TeltaNex.TypeOfAchievement;

namespace Tests
{
    public class ChallengesTests
    {
        /// <summary>
        /// The reward is five diamonds unless given, and targetTime starts empty.
        /// </summary>
        static Challenge C(T type, int amount, int reward = 5) => new Challenge { obstacles = type, amount = amount, rewardDiamond = reward, targetTime = "" };

        /// <summary>Known challenges in place of the drawn ones: a villain one (1, 15 diamonds), 10 hits, 3 trees.</summary>
        static List<Challenge> Known(Example.Game game)
        {
            // The same list object is handed to the save data and returned. Tests then read
            // progress from it, and a replaced challenge appears at its index.
            List<Challenge> list = new List<Challenge> { C(T.Villian, 1, 15), C(T.BallHit, 10), C(T.Tree, 3) };
            game.Challenges.challenegeData.currentChallenges = list;
            return list;
        }

        static void Trigger(T type) => ChallengesHandler.Instance.OnChallenegeConditionTriggered(type);
        static PopupsChallenges Popup() => ViewController.Instance.GetPopup<PopupsChallenges>(PopupName.Challenges);
        /// <summary>
        /// The marker is lit when a completed challenge is waiting to be claimed, and goes out once
        /// none is left.
        /// </summary>
        static bool Marker() => ViewController.Instance.GetScreen<ScreenMainMenu>(ScreenName.Main).ChallengesMarker.activeSelf;

        [Fact]
        public void ThePopupListsThreeDrawnChallengesOfDifferentKindsAndTheMainChallenge()
        {
            Example.Game game = Play.MainScene();
            string shown = Play.Run(game, "call ViewController ShowPopup Challenges", "screen");
            List<Challenge> list = game.Challenges.challenegeData.currentChallenges;
            Assert.Equal(3, list.Count);
            // The three drawn challenges are of three different kinds, and each one matches a
            // database entry in kind, amount and reward.
            Assert.Equal(3, list.Select(c => c.obstacles).Distinct().Count());
            Assert.All(list, c => Assert.Contains(game.Database.challenges, d => d.obstacles == c.obstacles && d.amount == c.amount && d.rewardDiamond == c.rewardDiamond));
            Assert.Equal(list, Popup().Items.Select(i => i.challenge));
            Assert.Contains("Complete 5 challeneges to unlock the next ball. | Progress 0/5", shown);
            // Every achievement kind after the first enum value has at least one entry in the
            // database to draw from.
            foreach (T type in Enum.GetValues<T>().Skip(1))
                Assert.Contains(game.Database.challenges, d => d.obstacles == type);
            game.Stop();
        }

        [Fact]
        public void ShotsUpgradesAndPurchasesAdvanceOnlyTheirKindAndCompletionLightsTheMarker()
        {
            Example.Game game = Play.MainScene();
            List<Challenge> list = new List<Challenge> { C(T.SpeedUpgrade, 3), C(T.BallHit, 10), C(T.Character, 1) };
            game.Challenges.challenegeData.currentChallenges = list;
            game.Session.AddTotalCash(1000);
            game.Session.AddCoins(150);
            int[] Progress() => list.Select(c => c.progressValue).ToArray();

            // Index 1 selects speed and index 0 selects power. Of these actions, only the speed
            // upgrade counts; the power upgrade and the villain purchase leave the hit and
            // character challenges at 0.
            Play.Run(game, "call ModuleUpgrade OnSelectUpgrade 1", "call ModuleUpgrade OnApplyUpgrade speed",
                "call ModuleUpgrade OnSelectUpgrade 0", "call ModuleUpgrade OnApplyUpgrade power",
                "call ViewController ShowPopup Characters", "call PopupCharacters OnSelect 1", "call ModuleVillainSelection OnBuyCharacter 1");
            Assert.Equal(2, game.Session.GetUpgradeLevel(Upgrade.Power));
            Assert.True(game.Session.IsVillainUnlocked(1));
            Assert.Equal(new[] { 1, 0, 0 }, Progress());
            Assert.False(Marker());

            // Buying a friend counts as Character. That completes the amount-1 challenge and
            // lights the marker.
            Play.Run(game, "call PopupCharacters OnSelect 0", "call ModuleFriendSelection OnBuyCharacter 1");
            Assert.Equal(new[] { 1, 0, 1 }, Progress());
            Assert.True(list[2].isCompleted);
            Assert.True(Marker());

            // The wait lets the upgrade panel close so the tap makes a shot, and the shot counts
            // as one ball hit.
            Play.Run(game, "call PopupCharacters OnHome", "wait 4", "tap"); // the upgrade panel closes after 3 s
            Assert.Equal(new[] { 1, 1, 1 }, Progress());
            // A completed challenge does not move past its amount.
            Trigger(T.Character);
            Assert.Equal(1, list[2].progressValue);
            game.Stop();
        }

        [Fact]
        public void ClaimingPaysTheDiamondsStartsTheStopwatchAndAdvancesTheMainChallenge()
        {
            Example.Game game = Play.MainScene();
            List<Challenge> list = Known(game);
            Trigger(T.Villian);
            Play.Run(game, "call ViewController ShowPopup Challenges");
            Assert.True(Popup().Items[0].RegionClaimRewards.activeSelf);
            Assert.True(Marker());

            // Claiming pays the 15 diamonds of the villain challenge, swaps the claim button for a
            // stopwatch, and moves the main challenge to 1/5.
            string shown = Play.Run(game, "call ChallenegeItem ClaimReward", "screen");
            Assert.Equal(15, game.Session.GetCoinCount());
            Assert.True(list[0].isRewardCollected);
            ChallenegeItem row = Popup().Items[0];
            Assert.True(row.RegionStopWatch.activeSelf);
            Assert.False(row.RegionClaimRewards.activeSelf);
            // The stopwatch starts from an hour, so the text read just after the claim lies
            // between 59 and 60 minutes.
            Assert.InRange(TimeSpan.Parse(row.ChallengeTime.text), TimeSpan.FromMinutes(59), TimeSpan.FromHours(1));
            Assert.Contains("TimeLeft 0", shown);
            Assert.Contains("Progress 1/5", shown);
            Assert.Equal(1, game.Challenges.challenegeData.Mainchallenege.progressValue);
            Assert.False(Marker());
            // Claimed once: its button is gone.
            Assert.Contains("error", Play.Run(game, "call ChallenegeItem ClaimReward"));
            Assert.Equal(15, game.Session.GetCoinCount());
            game.Stop();
        }

        [Fact]
        public void TheMainChallengeAtItsAmountOpensTheNextBallAndStartsAgain()
        {
            Example.Game game = Play.MainScene();
            int ball = game.Session.GetSelectedBall();
            // Ball 2 is locked at first, so selecting it shows a toast and keeps the old ball.
            string shown = Play.Run(game, "call ViewController ShowPopup Shop", "call PopupShop OnSelect 1", "call ModuleBallSelection OnSelectBall 2");
            Assert.Contains("Toast: Complete challenges to unlock this ball", shown);
            Assert.Equal(ball, game.Session.GetSelectedBall());

            Known(game);
            // From 4, one claim brings the main challenge to its amount of 5. BallUnlockIndex goes
            // to 3, progress goes back to 0/5, and the popup shows BallSprites[3] as the next
            // ball.
            game.Challenges.challenegeData.Mainchallenege.progressValue = 4;
            Trigger(T.Villian);
            Play.Run(game, "call ViewController ShowPopup Challenges", "call ChallenegeItem ClaimReward");
            Assert.Equal(3, game.Challenges.challenegeData.BallUnlockIndex);
            Assert.Equal(0, game.Challenges.challenegeData.Mainchallenege.progressValue);
            MainChallenegeItem main = Popup().CurrentMainChallenegeItem;
            Assert.Equal("0/5", main.ProgressValueText.text);
            Assert.Same(main.BallSprites[3], main.NextBallSprite.sprite);

            Play.Run(game, "call ViewController ShowPopup Shop", "call PopupShop OnSelect 1", "call ModuleBallSelection OnSelectBall 2");
            Assert.Equal(2, game.Session.GetSelectedBall());
            Assert.Same(Baller.Instance.Balltexture[2], Baller.Instance.BallMaterial.mainTexture);
            game.Stop();
        }

        [Fact]
        public void AClaimedChallengeIsReplacedOnlyOnceItsWaitHasPassed()
        {
            Example.Game game = Play.MainScene();
            List<Challenge> list = Known(game);
            Challenge claimed = list[0];
            Trigger(T.Villian);
            // Two seconds into an hour's wait, the claimed challenge is still the same object.
            Play.Run(game, "call ViewController ShowPopup Challenges", "call ChallenegeItem ClaimReward", "wait 2");
            Assert.Same(claimed, list[0]);

            // Moving its target time into the past lets the next check, within the 1.1 s wait, put
            // a fresh zeroed challenge in its place. The fresh one is of a kind not held by the
            // other two.
            claimed.targetTime = DateTime.Now.AddSeconds(-1).ToString();
            Play.Run(game, "wait 1.1");
            Challenge fresh = list[0];
            Assert.NotSame(claimed, fresh);
            Assert.False(fresh.isCompleted || fresh.isRewardCollected || fresh.progressValue != 0);
            Assert.DoesNotContain(fresh.obstacles, new[] { T.BallHit, T.Tree });
            Assert.Equal(3, list.Count);
            Assert.Same(fresh, Popup().Items[0].challenge);
            Assert.True(Popup().Items[0].RegionChallengeInfo.activeSelf);
            game.Stop();
        }

        [Fact]
        public void ChallengesAreSavedLoadedReplacedOnALaterRunAndClearedByResetSaves()
        {
            Example.Game game = Play.MainScene();
            Known(game);
            Trigger(T.Villian);
            Trigger(T.BallHit);
            Play.Run(game, "call ViewController ShowPopup Challenges", "call ChallenegeItem ClaimReward");
            // The JSON taken before the restart must match the data loaded afterwards exactly.
            string saved = UnityEngine.JsonUtility.ToJson(game.Challenges.challenegeData);

            game = Play.Restart(game);
            ChallengeSaveData data = game.Challenges.challenegeData;
            Assert.Equal(saved, UnityEngine.JsonUtility.ToJson(data));
            Assert.Equal(1, data.Mainchallenege.progressValue);

            // A later run after the wait finds a new challenge in the claimed one's place.
            data.currentChallenges[0].targetTime = DateTime.Now.AddHours(-1).ToString();
            game.Challenges.SaveCurrentChallengeData();
            game = Play.Restart(game);
            data = game.Challenges.challenegeData;
            Assert.False(data.currentChallenges[0].isRewardCollected);
            Assert.Equal(1, data.currentChallenges[1].progressValue);

            // ResetSaves draws three new challenges at progress 0. It clears the main challenge
            // and sets BallUnlockIndex back to 2 from the 4 set here.
            data.BallUnlockIndex = 4;
            Play.Run(game, "call SessionData ResetSaves", "wait 0.1");
            data = game.Challenges.challenegeData;
            Assert.Equal(3, data.currentChallenges.Count);
            Assert.All(data.currentChallenges, c => Assert.Equal(0, c.progressValue));
            Assert.Equal(0, data.Mainchallenege.progressValue);
            Assert.Equal(2, data.BallUnlockIndex);
            game.Stop();
        }
    }
}
