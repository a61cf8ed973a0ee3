/*
 * Drives SessionData directly. It checks that upgrades and cash are kept across a restart, the
 * level thresholds and earnings bonus at GameOver, the clamping of the ball count, and the daily
 * ad caps. Values are set through the session and read back through it or through EncryptedPrefs.
 * GameOver is reached by ChangeState rather than by play.
 */
using System;
using TeltaNex;
using Xunit;

namespace Tests
{
    public class SessionTests
    {
        [Fact]
        public void UpgradeLevelsAndCashAreKeptAfterARestart()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            s.AddTotalCash(400);
            s.ApplyUpgrade(Upgrade.Power);
            // Cash starts at 100, so it is 500 before these two upgrades and 300 after: together
            // they cost 200 and took Power to level 3, whose next cost is 288.
            s.ApplyUpgrade(Upgrade.Power, true);

            game = Play.Restart(game);
            Assert.Equal(3, game.Session.GetUpgradeLevel(Upgrade.Power));
            Assert.Equal(288, game.Session.GetUpgradeCost(Upgrade.Power));
            Assert.Equal(300, game.Session.GetTotalCash());
            game.Stop();
        }

        [Fact]
        public void ALongRunGrantsSeveralLevelsAndEarningsCarryTheLevelBonus()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            int levelUps = 0;
            // Counts OnLevelUp raises across the run.
            GameEvents.OnLevelUp += () => levelUps++;

            // A distance equal to the threshold is not enough.
            s.SetDistanceCovered(300);
            // Entering GameOver applies the distance: at exactly 300 the level stays 1, and the
            // 270 earned gets no bonus at that level.
            s.ChangeState(GameState.GameOver);
            Assert.Equal(1, s.GetPlayerLevel());
            Assert.Equal(270, s.GetEarnedMoney());

            // Over 300, 500, 1000, 2000 and 3000: five levels at once; 2700 earned, +25 % at level 6.
            s.ChangeState(GameState.Ready);
            s.SetDistanceCovered(3001);
            s.ChangeState(GameState.GameOver);
            Assert.Equal(6, s.GetPlayerLevel());
            Assert.Equal(5, levelUps);
            // 2700 × 1.25 gives 3375.
            Assert.Equal(3375, s.GetEarnedMoney());
            Assert.Equal(3001, s.GetHighestDistanceCovered());
            game.Stop();
        }

        [Fact]
        public void BallCountStaysBetweenNoneAndTheOversTotal()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            // Six balls per over, so three overs allow 18.
            s.SetOver(3);
            Assert.Equal(18, s.GetTotalBallCount());
            // Values above the total are cut to 18, and the saved WicketCount holds the clamped
            // value.
            s.SetBallCount(25);
            Assert.Equal(18, s.GetBallCount());
            Assert.Equal(18, EncryptedPrefs.GetInt("WicketCount"));
            // Negative values become 0.
            s.SetBallCount(-2);
            Assert.Equal(0, s.GetBallCount());
            // SetBallCountForIAP saves its value too.
            s.SetBallCountForIAP(6);
            Assert.Equal(6, s.GetBallCount());
            Assert.Equal(6, EncryptedPrefs.GetInt("WicketCount"));
            game.Stop();
        }

        [Fact]
        public void AdCapsAllowOneViewOverTheDailyValueAndResetOnANewDay()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            RemoteData r = game.Remote;
            // Each entry joins a cap to its daily limit from RemoteData and to the session field
            // holding that day's count.
            var caps = new (CapVariable cap, int perDay, Action<int> set, Func<int> get)[]
            {
                (CapVariable.Free_Gems_Store, r.Free_Diamond_Per_Day, v => s.Free_Gems_Store_Cap_value = v, () => s.Free_Gems_Store_Cap_value),
                (CapVariable.Reward_Double, r.Reward_Double_Count_Per_Day, v => s.Reward_double_Cap_value = v, () => s.Reward_double_Cap_value),
                (CapVariable.Over_Ads, r.Add_Over_Per_Day, v => s.Over_Ad_Cap_value = v, () => s.Over_Ad_Cap_value),
            };
            Assert.Equal(new[] { 5, 5, 3 }, Array.ConvertAll(caps, c => c.perDay));
            foreach (var c in caps)
            {
                // A count equal to the daily value still allows a view; one more refuses it.
                c.set(c.perDay);
                Assert.True(s.CanViewAd(c.cap));
                c.set(c.perDay + 1);
                Assert.False(s.CanViewAd(c.cap));

                // A stored date of yesterday makes the next check reset the count to 1 and store
                // today's date.
                EncryptedPrefs.SetString("CurrentDateCap", DateTime.Now.Date.AddDays(-1).ToString());
                Assert.True(s.CanViewAd(c.cap));
                Assert.Equal(1, c.get());
                Assert.Equal(DateTime.Now.Date, DateTime.Parse(EncryptedPrefs.GetString("CurrentDateCap")));
            }

            // The first cap checked on a new day resets the others too.
            foreach (var c in caps)
                c.set(c.perDay + 1);
            // All three caps are over their limit before the date rolls back.
            EncryptedPrefs.SetString("CurrentDateCap", DateTime.Now.Date.AddDays(-1).ToString());
            Assert.True(s.CanViewAd(CapVariable.Free_Gems_Store));
            Assert.True(s.CanViewAd(CapVariable.Reward_Double));
            Assert.True(s.CanViewAd(CapVariable.Over_Ads));
            game.Stop();
        }
    }
}
