/*
 * Drives a fresh save through the six first-play guides in the order the game raises them. After
 * each action it checks which guide is on screen and which saved flags are set. Step reduces both
 * facts to one string, so each stage is a single comparison. The test alternates guide actions,
 * shop presses and timed waits, because each guide appears only after the previous one's action,
 * and some appear only after a shot ends.
 */
using TeltaNex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GuideTests
    {
        /// <summary>The guide on screen (or none) and the flags done so far, in the guides' order.</summary>
        static string Step(Example.Game game)
        {
            // Keeps the name of the last active screen in TutorialScreens, so with no screen
            // active the result starts with none.
            string shown = "none";
            foreach (GameObject screen in TutorialsHandler.Instance.TutorialScreens)
                if (screen.activeInHierarchy)
                    shown = screen.name;
            string done = "";
            // Each flag adds one digit in this order, so "ShopBall 110000" reads: the ShopBall
            // guide showing, with the bat swing and bat shop guides done.
            foreach (string flag in new[] { "IsBatSwingShown", "IsBatShopShown", "IsBallShopShown", "IsPerfectSwingShown", "IsBounceShown", "IsUpgradeShown" })
                done += EncryptedPrefs.GetInt(flag);
            return shown + " " + done;
        }

        [Fact]
        public void OnAFreshSaveTheGuidesRunInOrderAndEachStoresItsFlag()
        {
            Example.Game game = Play.MainScene();
            Assert.Equal("BatSwing 000000", Step(game));
            // Disabling the handler stops it from moving the arrow, so the swing is taken at
            // DirectionValue 0.
            SpeedometerHandler arrow = SpeedometerHandler.Instance;
            arrow.enabled = false; // a straight arrow, so the shot goes beyond 300
            arrow.DirectionValue = 0;
            Play.Run(game, "call TutorialsHandler OnBatSwingAction");
            arrow.enabled = true;
            // Twenty-five seconds lets the shot finish before the GameOver popup's collect is
            // pressed.
            Play.Run(game, "wait 25", "call PopupGameOver OnCollect");
            Assert.Equal("none 100000", Step(game));

            // the first shot passes level 1's distance: LevelUp, then the shop and its guides
            Play.Run(game, "wait 3.6");
            // The level-up from the first shot is what opens the shop and its ShopBat guide.
            Assert.True(game.Session.GetPlayerLevel() > 1);
            Assert.Equal("ShopBat 100000", Step(game));
            Play.Run(game, "call TutorialsHandler OnShopBatAction");
            // The guide's action alone moves the selection to bat 1, before the shop's own select
            // press.
            Assert.Equal(1, game.Session.GetSelectedBat());
            Play.Run(game, "call PopupShop OnSelect 1");
            Assert.Equal("ShopBall 110000", Step(game));
            Play.Run(game, "call TutorialsHandler OnBallShopAction", "call PopupShop OnHome");

            Assert.Equal("PerfectSwing 111000", Step(game));
            Play.Run(game, "wait 1");
            Assert.Equal(0f, arrow.DirectionValue); // the guide holds the arrow straight
            Play.Run(game, "call TutorialsHandler OnPerfectSwingAction");
            Assert.Equal(Shot.Perfect, Batsman.Instance.currentShot);
            // Steps in 0.05-second waits, at most 600 of them (30 seconds), until the bounce guide
            // pauses the game by setting timeScale to 0.
            for (int i = 0; i < 600 && Time.timeScale > 0; i++)
                game.Execute("wait 0.05");
            Assert.Equal("Bounce 111100", Step(game));
            int distance = game.Session.GetDistanceCovered();
            Play.Run(game, "wait 2");
            Assert.Equal(distance, game.Session.GetDistanceCovered()); // paused until the action

            Play.Run(game, "call TutorialsHandler OnBounceAction");
            // The bounce action resumes normal time and closes the guide.
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("none 111110", Step(game));
            // The second run is played to its end and the shop closed; only then does the Upgrade
            // guide appear.
            Play.Run(game, "wait 25", "call PopupGameOver OnCollect", "wait 6", "call PopupShop OnHome");
            Assert.Equal("Upgrade 111110", Step(game));
            Play.Run(game, "call TutorialsHandler OnUpgradeAction");
            Assert.Equal("none 111111", Step(game));
            Assert.False(TutorialsHandler.Instance.isTutorialActive);
            game.Stop();
        }
    }
}
