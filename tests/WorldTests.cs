using System.Linq;
using TeltaNex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldTests
    {
        /// <summary>Runs frames until the shot ends (or 60 s pass).</summary>
        static void UntilGameOver(Example.Game game)
        {
            for (int i = 0; i < 600 && game.Session.CurrentState() != GameState.GameOver; i++)
                game.Execute("wait 0.1");
        }

        [Fact]
        public void RoadsRecycleAheadOfTheBallAndABallSentBackStillComesToRest()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            game.Session.SetPlayerLevel(5); // no level-up between the shots
            RoadManager roads = RoadManager.Instance;
            BallScript ball = BallScript.Instance;
            float chainEnd = roads.loadedRoadBlocks.Max(r => r.transform.position.z);

            // A shot long enough that the roads behind the ball move to the front of the chain.
            Play.Run(game, "tap");
            UntilGameOver(game);
            Assert.Equal(GameState.GameOver, game.Session.CurrentState());
            Assert.True(roads.loadedRoadBlocks.Max(r => r.transform.position.z) > chainEnd);
            Assert.True(ball.transform.position.y > 0);

            // The next shot, sent back as it lands past a recycling: it comes to rest on the
            // ground more than a road's length behind that point (a trigger just past each road's
            // end would have left at most 110 of ground behind the ball).
            Play.Run(game, "wait 2", "call PopupGameOver OnCollect", "wait 3", "tap");
            // currentRoad passes the chain's count + 1 once a road has been recycled.
            for (int i = 0; i < 1200 && !(ball.transform.position.y < 1 && roads.currentRoad > roads.loadedRoadBlocks.Count + 1); i++)
                game.Execute("wait 0.02");
            float sentFrom = ball.transform.position.z;
            ball._rigidbody.velocity = new Vector3(0, 10, -50);
            UntilGameOver(game);
            Assert.Equal(GameState.GameOver, game.Session.CurrentState());
            Assert.True(ball.transform.position.z < sentFrom - 110, "rested at " + ball.transform.position);
            Assert.True(ball.transform.position.y > 0);
            game.Stop();
        }
    }
}
