/*
 * Starts from the splash scene and checks that the terms popup cannot be dismissed. It then
 * accepts the terms to reach the main scene in Ready, and restarts with the same save to show that
 * the terms are not asked again.
 */
using TeltaNex;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TermsAcceptedLoadTheMainSceneAndASecondRunSkipsThem()
        {
            Example.Game game = Play.Splash();
            FirebaseRemoteConfigHandler.Instance.characterArray[1].characterName = "NoSuchKey"; // a price the server lacks
            string shown = Play.Run(game, "screen", "call PopupInfo Hide");
            Assert.Contains("popup Info", shown);
            Assert.Contains("Toast: You can not go back at this stage", shown);

            // Ticking IAccept, pressing the button and waiting 3 s loads the main scene, and the
            // price lookup still yields 50.
            Play.Run(game, "toggle PopupInfo IAccept", "call PopupInfo OnIAccpetButton", "wait 3");
            Assert.Equal(GameState.Ready, game.Session.CurrentState());
            Assert.Equal(50, game.Remote.GetPrice(Villain.Ballu));

            game = Play.Restart(game);
            Assert.DoesNotContain("popup Info", Play.Run(game, "screen"));
            Assert.Equal(GameState.Ready, game.Session.CurrentState());
            game.Stop();
        }
    }
}
