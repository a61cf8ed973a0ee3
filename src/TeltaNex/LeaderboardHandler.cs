/*
 * Signs the player in to Google Play Games, keeps the outcome in EncryptedPrefs, and shows or
 * reports leaderboard scores. Awake stores the static instance and, when online, runs
 * InitializeLeaderBoard. That method signs in on first launch, or when the stored login flag is 1
 * from an earlier successful sign-in. SignOut clears that flag so later launches do not sign in
 * automatically.
 */
using GooglePlayGames;
using ToastPlugin;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace TeltaNex
{
    public class LeaderboardHandler : MonoBehaviour
    {

        public static LeaderboardHandler Instance;
        public static bool loginSuccessful;

        public bool isButtonPressed;

        public static string leaderboardID = string.Empty;

        void Awake()
        {
            Instance = this;
            leaderboardID = "YOUR_LEADERBOARD_ID";
            
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                InitializeLeaderBoard();
            }
        }

        public void InitializeLeaderBoard()
        {
            
            if(EncryptedPrefs.GetInt("FirstLaunched") == 0)
            {
            
                SignIn();
                
                // Marked right after SignIn is called, before authentication finishes. A failed
                // first sign-in is therefore not retried on later launches, though ShowLeaderBoard
                // can still call SignIn.
                EncryptedPrefs.SetInt("FirstLaunched", 1);
            }
            else if(EncryptedPrefs.GetInt("PlayGamesLogin") == 1)
            {
                
                SignIn();
            }
        }

        public void SignIn()
        {
            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate makes Play Games the Social.Active platform, which ShowLeaderBoard's cast
            // relies on.
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    EncryptedPrefs.SetInt("PlayGamesLogin", 1);

                    GameEvents.PlayGamesLogin();

                    Debug.Log("Gamecenter Login Successful");
                }
                else
                {
                    Debug.Log("Gamecenter Login Failed");
                }
            });
        }

        public static void AddScoreToLeaderboard(string LB_id, int score)
        {
            // Static and not tied to this instance's sign-in flow. Success or failure is only
            // logged.
            Social.ReportScore(score, LB_id, success =>
            {
                if (success)
                {
                    Debug.Log("Score Updated");
                }
                else
                {
                    Debug.Log("Score Update Failed");
                }
            });
        }

        public void ShowLeaderBoard()
        {
            if (Social.localUser.authenticated)
            {
                ((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboardID);
            }
            else
            {
                SignIn();
            }
        }

        public void SignOut()
        {
            EncryptedPrefs.SetInt("PlayGamesLogin", 0);
            
            GameEvents.PlayGamesLogout();
            
            PlayGamesPlatform.Instance.SignOut();

            // The toast shows only when isButtonPressed is set. The flag is then reset, so the
            // next sign-out is silent unless it is set again.
            if (isButtonPressed)
            {
                isButtonPressed = false;
                ToastHelper.ShowToast("You have been logged out successfully", false);
            }
        }

        public bool Authenticated()
        {
            return Social.localUser.authenticated;
        }
    }
}
