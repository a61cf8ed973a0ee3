/*
 * Checks popups opened from the main screen: each menu popup opens and closes through its own
 * close method, and the ball counter's popup changes once a ball is spent. It also checks that the
 * shop stays open against close requests while a guide runs. Ready with every guide marked done
 * keeps guides from opening over the menus, while MainScene on a fresh save leaves them active.
 */
using TeltaNex;
using Xunit;

namespace Tests
{
    public class PopupTests
    {
        [Fact]
        public void EachMenuPopupOpensAndClosesFromTheMainScreen()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            // Each entry names the popup, the class holding its close method and that method;
            // About closes through the base Popup's Hide.
            foreach (var (name, type, close) in new[]
            {
                ("Settings", "PopupSettings", "OnHome"), ("Challenges", "PopupsChallenges", "OnHome"),
                ("Characters", "PopupCharacters", "OnHome"), ("Shop", "PopupShop", "OnHome"),
                ("IAPStore", "PopupIAPShop", "OnHome"), ("FacebookLeaderboard", "PopupFaceookLeaderboard", "OnHome"),
                ("About", "Popup", "Hide"),
            })
            {
                Assert.Contains("popup " + name + ":", Play.Run(game, "call ViewController ShowPopup " + name, "screen"));
                string after = Play.Run(game, "call " + type + " " + close, "wait 1", "screen");
                // After the close and a one-second wait, no error may have been printed and the
                // popup must be gone.
                Assert.DoesNotContain("error", after);
                Assert.DoesNotContain("popup " + name + ":", after);
            }
            Assert.Equal(GameState.Ready, game.Session.CurrentState());
            game.Stop();
        }

        [Fact]
        public void TheBallCounterShowsTheFullBarThenOffersAnAdAfterAShot()
        {
            Example.Game game = Play.MainScene();
            // Before any shot, the counter opens the full-bar popup, which is hidden again so it
            // does not cover later steps.
            string shown = Play.Run(game, "call ScreenMainMenu OnWicketHolder", "screen", "call PopupWicketBarFull Hide");
            Assert.Contains("popup WicketBarFull:", shown);

            // One shot played through GameOver spends a ball.
            Play.Run(game, "call TutorialsHandler OnBatSwingAction", "wait 25", "call PopupGameOver OnCollect", "wait 4");
            shown = Play.Run(game, "call ScreenMainMenu OnWicketHolder", "screen");
            Assert.Contains("popup WatchWicketAd: WATCH   AN   AD TO   PLAY   2   OVERS", shown);
            Assert.DoesNotContain("popup WicketBarFull:", shown);
            // The game starts with 12 balls, so one shot leaves 11.
            Assert.Equal(11, game.Session.GetBallCount());
            game.Stop();
        }

        [Fact]
        public void TheShopStaysOpenThroughAGuideAndDisableOpenPopupThenClosesToReady()
        {
            Example.Game game = Play.MainScene();
            // Opening Shop closes Settings and, on a fresh save, raises the ShopBat guide; while
            // the guide runs, neither OnHome nor DisableOpenPopup closes the shop.
            string shown = Play.Run(game, "call ViewController ShowPopup Settings", "call ViewController ShowPopup Shop",
                "call PopupShop OnHome", "call ViewController DisableOpenPopup", "screen");
            Assert.Contains("guide ShopBat:", shown);
            Assert.Contains("popup Shop:", shown);
            Assert.DoesNotContain("popup Settings:", shown);

            Play.Run(game, "call TutorialsHandler OnShopBatAction");
            // Setting None directly shows that closing the shop is itself what returns the game to
            // Ready.
            game.Session.ChangeState(GameState.None);
            Assert.DoesNotContain("popup Shop:", Play.Run(game, "call PopupShop OnHome", "screen"));
            Assert.Equal(GameState.Ready, game.Session.CurrentState());
            game.Stop();
        }
    }
}
