/*
 * Checks the rules driven by time. A ball refills every 120 s while the game runs, and a tap with
 * no balls opens the NoEnoughBalls popup. Losing focus schedules local reminders, and regaining
 * focus clears them. Coming back after time away, by focus or by a cold start, refills balls and
 * may pay offline money. LeftAgo rewrites the saved leave time under its stored key, so a gap can
 * be faked without waiting.
 */
using System;
using System.Linq;
using TeltaNex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TimeAwayTests
    {
        /// <summary>The time the game stores on leaving, set that many seconds back.</summary>
        static void LeftAgo(int seconds) => EncryptedPrefs.SetString("sysString", DateTime.Now.AddSeconds(-seconds).ToString());

        /// <summary>
        /// Formats each scheduled reminder as its id, its delay in milliseconds and its title,
        /// joined by commas, so one string comparison checks the whole set.
        /// </summary>
        static string Reminders() => string.Join(", ", LocalNotification.Scheduled.Select(n => n.Id + " " + n.DelayMs + " " + n.Title));

        [Fact]
        public void ABallComesBackEvery120SecondsWhileTheGameRuns()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            // The tap spends one ball; 118 s is just short of the 120 s cycle, so the count stays
            // at 11 until the next 6 s pass.
            Play.Run(game, "tap", "wait 118");
            Assert.Equal(11, game.Session.GetBallCount());
            Play.Run(game, "wait 6");
            Assert.Equal(12, game.Session.GetBallCount());
            game.Stop();
        }

        [Fact]
        public void ATapWithNoBallLeftOpensNoEnoughBallsAndItsGuideTheFirstTime()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            game.Session.SetBallCount(0);
            string shown = Play.Run(game, "tap", "screen");
            Assert.Contains("popup NoEnoughBalls", shown);
            Assert.Contains("guide NoEnoughBalls", shown);
            Assert.Equal(GameState.Ready, game.Session.CurrentState());

            Play.Run(game, "call TutorialsHandler OnNoEnoughBallsAction");
            // Finishing the guide's action stores the flag, so the second tap shows the popup
            // without the guide.
            Assert.Equal(1, EncryptedPrefs.GetInt("IsNoEnoughShown"));
            shown = Play.Run(game, "tap", "screen");
            Assert.Contains("popup NoEnoughBalls", shown);
            Assert.DoesNotContain("guide", shown);
            game.Stop();
        }

        [Fact]
        public void LeavingSchedulesTheRemindersAndComingBackClearsThem()
        {
            Example.Game game = Play.Ready("IsBatSwingShown", "IsPerfectSwingShown");
            game.Session.SetBallCount(9);
            // Seconds left before the ball being charged arrives; for example, with 50 left and 9
            // balls the reminder delay is (12 − 9 − 1) × 120 + 50 = 290 s, or 290000 ms.
            int left = TimeManager.Instance.secondCounter;
            Play.Run(game, "focus false");
            // the two missing balls after the charging one, then what it has left
            Assert.Equal("2 " + ((12 - 9 - 1) * 120 + left) * 1000 + " Overs Bar Recharged!", Reminders());
            Play.Run(game, "focus true");
            Assert.Empty(LocalNotification.Scheduled);

            // With the upgrade guide done and all 12 balls in hand, leaving schedules only the
            // Free Coins reminder, id 1, ten minutes (600000 ms) ahead.
            Play.Run(game, "call TutorialsHandler OnUpgradeAction");
            game.Session.SetBallCount(12);
            Play.Run(game, "focus false");
            Assert.Equal("1 600000 Free Coins!", Reminders());
            Play.Run(game, "focus true");
            Assert.Empty(LocalNotification.Scheduled);
            game.Stop();
        }

        [Fact]
        public void ComingBackAfterTheThresholdGivesBackBallsAndPaysOfflineMoneyOnce()
        {
            Example.Game game = Play.Ready("IsBatSwingShown", "IsPerfectSwingShown");
            SessionData s = game.Session;
            s.SetUpgradeLevel(Upgrade.Offline, 2);
            s.SetBallCount(2);
            LeftAgo(100); // under one 120 s cycle: 20 s to the next ball
            Play.Run(game, "focus true");
            // 100 s away leaves 20 s of the cycle; the range allows for a second passing while the
            // test runs.
            Assert.InRange(TimeManager.Instance.secondCounter, 19, 20);
            LeftAgo(630); // 10 minutes: 5 balls, and 10 × 9.4736 × 2 = 189
            Assert.DoesNotContain("popup OfflineEarning", Play.Run(game, "focus true", "wait 1", "screen"));
            Assert.Equal(7, s.GetBallCount()); // the upgrade guide not done: no offline money yet

            Play.Run(game, "call TutorialsHandler OnUpgradeAction");
            // 59 s away brings no OfflineEarning popup, even with the guide done.
            LeftAgo(59);
            Assert.DoesNotContain("popup OfflineEarning", Play.Run(game, "focus true", "wait 1", "screen"));

            s.SetBallCount(2);
            LeftAgo(3725); // 1 h 2 min 5 s: 31 balls, and 62 × 9.4736 × 2 = 1174
            Assert.Contains("Collect ₹1174 |", Play.Run(game, "focus true", "wait 1", "screen"));
            // 2 + 31 balls is capped at 12.
            Assert.Equal(12, s.GetBallCount());
            Play.Run(game, "call PopupOfflineEarning OnCollect", "wait 2");
            Assert.Equal(100 + 1174, s.GetTotalCash());

            s.SetBallCount(2);
            // The same leave time is read again on a cold start, which gives the same payout and
            // refill.
            LeftAgo(3725); // a cold start does the same
            game = Play.Restart(game);
            Assert.Contains("Collect ₹1174 |", Play.Run(game, "screen"));
            Assert.Equal(12, game.Session.GetBallCount());
            game.Stop();
        }
    }
}
