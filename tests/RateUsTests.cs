/*
 * Checks that the rate-us popup follows every seventh completed shot only while DontShowMe is 0,
 * and that rating sets it to 1. Shot plays one full shot and returns what the screen shows after
 * GameOver is collected.
 */
using TeltaNex;
using Xunit;

namespace Tests
{
    public class RateUsTests
    {
        /// <summary>A tap that starts a shot, the run to its end, and the GameOver popup collected.</summary>
        static string Shot(Example.Game game)
        {
            game.Execute("tap");
            Assert.Equal(GameState.Bowling, game.Session.CurrentState());
            // Waits in one-second steps, for at most a minute, until GameOver.
            for (int s = 0; s < 60 && game.Session.CurrentState() != GameState.GameOver; s++)
                game.Execute("wait 1");
            return Play.Run(game, "wait 2", "call PopupGameOver OnCollect", "wait 2", "screen");
        }

        [Fact]
        public void RateUsFollowsTheSeventhShotUntilDontShowMeIsSet()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            game.Session.SetPlayerLevel(10);    // no level-up round among these shots
            // The toggle cannot be pressed before the popup shows, so the pref stays 0.
            Assert.Contains("hidden or not interactable", Play.Run(game, "toggle PopupRateUs DontShowMeAgain"));
            Assert.Equal(0, EncryptedPrefs.GetInt("DontShowMe"));
            for (int shot = 1; shot <= 7; shot++)
                Assert.Equal(shot == 7, Shot(game).Contains("popup RateUs:"));

            Play.Run(game, "toggle PopupRateUs DontShowMeAgain");
            Assert.Equal(1, EncryptedPrefs.GetInt("DontShowMe"));
            // Each press flips the pref, first to 1 and then back to 0.
            Play.Run(game, "toggle PopupRateUs DontShowMeAgain");
            Assert.Equal(0, EncryptedPrefs.GetInt("DontShowMe"));
            // Rating opens the store page, closes the popup and sets DontShowMe to 1, although the
            // toggle was left off.
            string shown = Play.Run(game, "call PopupRateUs OnRateUs", "screen");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", shown);
            Assert.DoesNotContain("popup RateUs:", shown);
            Assert.Equal(1, EncryptedPrefs.GetInt("DontShowMe"));

            // Six shots counted, so the next shot is the seventh.
            Singleton<Batsman>.Instance.shotCount = 6;
            Assert.DoesNotContain("popup RateUs:", Shot(game));
            Assert.Equal(7, Singleton<Batsman>.Instance.shotCount);    // not reset: RateUs was skipped
            game.Stop();
        }
    }
}
