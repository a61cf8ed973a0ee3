/*
 * Exercises both social leaderboards against the score server exposed by the game's Server. Other
 * players' scores are posted directly over HTTP. The game's login, board display, score submission
 * on collect and logout are then checked against what the server returns. The second test swaps
 * the saved account file for one without friends and restores it afterwards. The third signs the
 * games-service user in and out through Settings.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Facebook.Unity;
using TeltaNex;
using UISystem;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LeaderboardTests
    {
        /// <summary>Posts to the leaderboard server stand-in as another player's game would.</summary>
        static string Post(string url, string json)
        {
            using HttpClient client = new HttpClient();
            // Blocks on Result for both the send and the body read, so the call returns only after
            // the server has answered; the body comes back as text.
            return client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
        }

        static void Submit(Example.Game game, string id, string name, int point)
        {
            // Builds the JSON by concatenation and sends the point as a quoted string, while the
            // global list in the first test returns it as a bare number.
            Post(game.Server.SubmitScoreUrl, "{\"id\":\"" + id + "\",\"name\":\"" + name + "\",\"point\":\"" + point + "\",\"packageName\":\"com.example.teltanex\"}");
        }

        /// <summary>
        /// Projects a board to its names in board order, so the comparisons check both membership
        /// and order.
        /// </summary>
        static string[] Names(System.Collections.Generic.List<LeaderboardDataItem> board) => board.Select(i => i.name).ToArray();

        [Fact]
        public void SettingsLoginSubmitsTheScoreFillsBothBoardsFromTheServerAndLogoutClearsThem()
        {
            Example.Game game = Play.MainScene();
            // Scores for an id in the account's friend list and for one outside it, posted before
            // login so they are already on the server.
            Submit(game, "100002", "Ravi", 500);
            Submit(game, "900009", "Zed", 900);
            FacebookLeaderBoard fb = FacebookLeaderBoard.Instance;
            PopupSettings settings = ViewController.Instance.GetPopup<PopupSettings>(PopupName.Settings);
            PopupFaceookLeaderboard board = ViewController.Instance.GetPopup<PopupFaceookLeaderboard>(PopupName.FacebookLeaderboard);

            Assert.Contains("Toast: You have logged in successfully!", Play.Run(game, "call ViewController ShowPopup Settings", "call PopupSettings OnFacebookLogin", "wait 2"));
            Assert.Equal("Logout", settings.facebookButton.text);
            // The friend ids come from the account that the login reads.
            Assert.Equal("100002,100003", fb.friends.friendList);

            Play.Run(game, "call PopupSettings OnHome", "call ViewController ShowPopup FacebookLeaderboard", "wait 2");
            Assert.True(board.LeaderBoardScreen.activeSelf);
            // The friends board holds the listed friend's 500 entry and the player, the higher
            // score first; the unlisted 900 entry is left out.
            Assert.Equal(new[] { "Ravi", "Asha" }, Names(fb.friendsLeaderboards));
            Transform rows = ((ModuleFriendsLeaderboard)board.FriendsModule).content;
            Assert.Equal(2, rows.childCount);
            Assert.Equal("Ravi", rows.GetChild(0).GetComponent<LeaderboardItem>().txtPlayerName.text);
            // Tab 1 is the global board, which also lists the 900 entry, ahead of the others.
            Play.Run(game, "call PopupFaceookLeaderboard OnSelect 1", "wait 2");
            Assert.Equal(new[] { "Zed", "Ravi", "Asha" }, Names(fb.globalLeaderboard));
            Assert.Equal(3, ((ModuleGlobalLeaderboard)board.GlobalModule).content.childCount);

            // Collect on GameOver submits the new best.
            Play.Run(game, "call PopupFaceookLeaderboard OnHome", "tap", "wait 20", "call PopupGameOver OnCollect", "wait 2");
            int best = game.Session.GetHighestDistanceCovered();
            Assert.True(best > 0);
            // The server's global list now holds the player's entry, with the best distance as its
            // point.
            Assert.Contains("\"point\":" + best + ",\"name\":\"Asha\"", Post(game.Server.GlobalUrl, "{\"packageName\":\"com.example.teltanex\"}"));

            // The same button toggles, so pressing it while logged in logs out.
            string shown = Play.Run(game, "call ViewController ShowPopup Settings", "call PopupSettings OnFacebookLogin", "wait 1");
            Assert.Contains("Toast: You have been logged out successfully!", shown);
            Assert.Equal("Login", settings.facebookButton.text);
            // Logout empties both boards and the friend list, and the leaderboard popup falls back
            // to its login screen.
            Assert.Empty(fb.friendsLeaderboards);
            Assert.Empty(fb.globalLeaderboard);
            Assert.Equal("", fb.friends.friendList);
            Assert.True(board.LoginScreen.activeSelf);
            game.Stop();
        }

        [Fact]
        public void LeaderboardLoginClosesAndReopensOnTheFriendsTabEvenWithNoFriends()
        {
            // Keeps the account file's text so finally can write it back, since the other tests
            // read the same file.
            string saved = File.ReadAllText(FB.AccountFile);
            File.WriteAllText(FB.AccountFile, "{\"id\": \"100001\", \"first_name\": \"Asha\", \"friends\": []}");
            try
            {
                Example.Game game = Play.MainScene();
                Submit(game, "100002", "Ravi", 500);
                PopupFaceookLeaderboard board = ViewController.Instance.GetPopup<PopupFaceookLeaderboard>(PopupName.FacebookLeaderboard);
                Play.Run(game, "call ViewController ShowPopup FacebookLeaderboard");
                Assert.True(board.LoginScreen.activeSelf);
                Assert.False(board.LeaderBoardScreen.activeSelf);

                // Logging in from the board closes it first; an empty friends array gives an empty
                // friend list rather than an exception.
                string shown = Play.Run(game, "call PopupFaceookLeaderboard OnFacebookLogin", "wait 1");
                Assert.DoesNotContain("Exception", shown);
                Assert.False(board.isActive);
                Assert.Equal("", FacebookLeaderBoard.Instance.friends.friendList);

                // Three seconds later the board reopens on its friends tab, whose button is
                // disabled as the current tab, listing only the player.
                Play.Run(game, "wait 3");
                Assert.True(board.isActive);
                Assert.True(board.LeaderBoardScreen.activeSelf);
                Assert.False(board.Btn_Friends.interactable);
                Assert.Equal(new[] { "Asha" }, Names(FacebookLeaderBoard.Instance.friendsLeaderboards));
                game.Stop();
            }
            finally
            {
                File.WriteAllText(FB.AccountFile, saved);
            }
        }

        [Fact]
        public void GooglePlayGamesSignsInFromSettingsShowsTheBoardAndSignsOut()
        {
            Example.Game game = Play.MainScene();
            // Signs out first so the test starts signed out, whatever an earlier run saved.
            Play.Run(game, "call ViewController ShowPopup GooglePlayGames", "call LeaderboardHandler SignOut");
            Assert.False(Social.localUser.authenticated);
            Assert.Equal(0, EncryptedPrefs.GetInt("PlayGamesLogin"));

            Assert.Contains("Toast: You have logged in successfully", Play.Run(game, "call ViewController ShowPopup Settings", "call PopupSettings OnGooglePlayGames", "wait 0.5"));
            Assert.True(Social.localUser.authenticated);
            // A successful sign-in from Settings closes Settings and opens the games-service popup
            // in its place.
            Assert.False(ViewController.Instance.GetPopup<Popup>(PopupName.Settings).isActive);
            Assert.True(ViewController.Instance.GetPopup<Popup>(PopupName.GooglePlayGames).isActive);
            Play.Run(game, "call LeaderboardHandler SignOut");
            Assert.False(Social.localUser.authenticated);
            // Sign-out also clears the saved PlayGamesLogin flag.
            Assert.Equal(0, EncryptedPrefs.GetInt("PlayGamesLogin"));
            game.Stop();
        }
    }
}
