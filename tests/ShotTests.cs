/*
 * Plays whole rounds through text commands given to Play.Run and game.Execute, then checks the
 * session's state, balls, level and cash against the text the popups show. Land skips the flight
 * by writing a distance and forcing GameOver, so payout and level-up rules can be checked with
 * exact numbers. The first test instead flies a real shot and derives its expected payout from
 * whatever distance the ball covered. Each test starts from Play.Ready with every guide marked
 * done and ends with game.Stop.
 */
using TeltaNex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShotTests
    {
        /// <summary>What the ball does when it comes to rest after flying that far.</summary>
        internal static void Land(Example.Game game, int distance)
        {
            // The distance is set first, so it is already in place when GameOver is entered.
            game.Session.SetDistanceCovered(distance);
            game.Session.ChangeState(GameState.GameOver);
        }

        [Fact]
        public void ATapPlaysAShotThatIsPaidOnCollectAndCostsABall()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            SessionData s = game.Session;
            s.SetPlayerLevel(5); // its distance, 3000, is beyond one shot

            // The first tap bowls and spends a ball, which leaves 11.
            Play.Run(game, "tap");
            Assert.Equal(GameState.Bowling, s.CurrentState());
            Assert.Equal(11, s.GetBallCount());

            // Waits in 0.05 s steps, at most 600 of them (30 s), until the ball can be hit; the
            // second tap is then the swing, which is why TapCount reaches 2.
            for (int i = 0; i < 600 && !BallScript.Instance.CanBounce; i++)
                game.Execute("wait 0.05");
            Assert.Equal(GameState.Gameplay, s.CurrentState());
            Play.Run(game, "tap");
            Assert.Equal(2, Batsman.Instance.TapCount);

            string shown = Play.Run(game, "wait 25", "screen");
            Assert.Equal(GameState.GameOver, s.CurrentState());
            // Expected payout: 90% of the distance, truncated, then raised by 4 × 5%; for example,
            // a distance of 1000 gives 900, then 900 + 180 = 1080.
            int distance = s.GetDistanceCovered(), paid = (int)(distance * 0.9f);
            paid = (int)(paid + paid * 4 * 0.05f);
            Assert.True(distance > 0);
            Assert.Equal(distance, s.GetHighestDistanceCovered());
            Assert.Contains("popup GameOver: Well Done!! You are doing better! |", shown); // a new best
            Assert.Contains("Added Ground Force", Play.Printed(game)); // the Bounce upgrade pushed off the ground
            Assert.InRange(CameraManager.Instance.transform.eulerAngles.x, 0f, 30f); // the clear view follows the ball down
            Assert.Contains("Collect ₹" + paid + " ", shown);

            // Collecting returns the game to Ready and adds the payout to the starting 100 cash,
            // without giving back the spent ball or changing the level.
            Play.Run(game, "call PopupGameOver OnCollect", "wait 2");
            Assert.Equal(GameState.Ready, s.CurrentState());
            Assert.Equal(100 + paid, s.GetTotalCash());
            Assert.Equal(11, s.GetBallCount());
            Assert.Equal(5, s.GetPlayerLevel());
            game.Stop();
        }

        [Fact]
        public void ADistanceBeyondTheLevelsRaisesItAndShowsLevelUpThenTheShop()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            SessionData s = game.Session;
            Land(game, 1200); // beyond 300, 500 and 1000, not 2000

            // The game-over popup is up after 2.5 s; collecting on it leads to LevelUp, and 1200
            // reaches level 4.
            Play.Run(game, "wait 2.5", "call PopupGameOver OnCollect");
            string shown = Play.Run(game, "wait 1.6", "screen");
            Assert.Equal(GameState.LevelUp, s.CurrentState());
            Assert.Contains("popup LevelUp: Level up! | Level 4 | + 15 strength", shown);

            // Two seconds later the LevelUp popup gives way to the shop, and one more second
            // brings the game back to Ready.
            shown = Play.Run(game, "wait 2", "screen");
            Assert.Contains("popup Shop", shown);
            Assert.DoesNotContain("popup LevelUp", shown);
            Play.Run(game, "wait 1");
            Assert.Equal(GameState.Ready, s.CurrentState());

            // Closed without a button, a level-up round still pays and goes to LevelUp.
            Land(game, 2500);
            // The shop is dismissed and the game-over popup is hidden rather than collected, yet
            // 2500 still raises the level to 5.
            Play.Run(game, "call PopupShop OnHome", "wait 2.5", "call PopupGameOver Hide", "wait 1.6");
            Assert.Equal(GameState.LevelUp, s.CurrentState());
            Assert.Equal(5, s.GetPlayerLevel());
            game.Stop();
        }

        [Fact]
        public void TheArrowClassifiesTheShotAndMagicalBatPaysTwiceOnce()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            SessionData s = game.Session;
            SpeedometerHandler arrow = SpeedometerHandler.Instance;
            arrow.enabled = false; // the arrow stays where the test puts it
            s.SetSpecialPower(SpecialPowerType.ZoneSlow, 1);
            // Each pair is an arrow direction and the shot it must produce: 1 is Perfect, -1.01
            // and 5 are Better, and -5.01 is Good.
            var cases = new (float, Shot)[] { (1f, Shot.Perfect), (-1.01f, Shot.Better), (5f, Shot.Better), (-5.01f, Shot.Good) };
            foreach (var (direction, shot) in cases)
            {
                arrow.DirectionValue = direction;
                Play.Run(game, "tap");
                Assert.Equal(shot, Batsman.Instance.currentShot);
                // Going back to Ready lets the next tap swing again without a landing.
                s.ChangeState(GameState.Ready);
            }
            // After these taps the single ZoneSlow charge is used up.
            Assert.Equal(0, s.GetSpecialPower(SpecialPowerType.ZoneSlow));
            Play.Run(game, "wait 5"); // the perfect shot's slow motion ends

            s.SetPlayerLevel(3);
            s.SetTotalCash(100);
            s.SetSpecialPower(SpecialPowerType.MagicalBat, 1);
            Land(game, 1000); // 900 and 10%: 990
            // The bat doubles 990 to 1980, and the Double offer is twice that again.
            Assert.Contains("Collect ₹1980 | Double ₹3960", Play.Run(game, "wait 2.5", "screen"));
            Play.Run(game, "call PopupGameOver OnCollect", "wait 2");
            // 100 + 1980 = 2080, and the MagicalBat charge is spent, so the next round at the same
            // distance pays the plain 990, bringing the cash to 2080 + 990 = 3070.
            Assert.Equal(2080, s.GetTotalCash());
            Assert.Equal(0, s.GetSpecialPower(SpecialPowerType.MagicalBat));

            Land(game, 1000);
            Assert.Contains("Collect ₹990 | Double ₹1980", Play.Run(game, "wait 2.5", "screen"));
            Play.Run(game, "call PopupGameOver OnCollect", "wait 2");
            Assert.Equal(3070, s.GetTotalCash());
            Assert.Equal(GameState.Ready, s.CurrentState());
            game.Stop();
        }
    }
}
