/*
 * Settings popup with sound and music switches, a Facebook login button, a Google Play Games entry
 * and the coin count. Sound and music are stored in session data as 0 or 1. Each switch flips the
 * stored value, redraws both button sprites and then toggles the matching audio channel. Login and
 * logout events keep the Facebook button label in step, and a Play Games sign-in started from this
 * popup opens the Play Games popup once the login event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
namespace TeltaNex
{
    public class PopupSettings : Popup
    {
        public Sprite off;
        public Sprite on;

        public Button soundButton;
        public Button musicButton;

        public Text coinCount;
        public Text facebookButton;


        /// <summary>
        /// True only while a Play Games sign-in started from this popup is pending, so
        /// OnPlayGamesLoggedin ignores logins begun elsewhere.
        /// </summary>
        bool isButtonClicked = false;

        void Start()
        {
            // Each audio channel is toggled once at start, then the button sprites are drawn from
            // the stored settings.
            Singleton<AudioManager>.Instance.ToggleMusic();
            
            Singleton<AudioManager>.Instance.ToggleSFX();
            
            SetMusicAndSound();

            // These handlers are added in Start and removed when the popup is destroyed, unlike
            // the coin event, which follows OnEnable and OnDisable.
            GameEvents.OnFacebookLogin += OnFacebookLoginEvent;
            GameEvents.OnFacebookLogout += OnFacebookLogoutEvent;
            GameEvents.OnGooglePlayLogin += OnPlayGamesLoggedin;
        }

        void OnDestroy()
        {
            GameEvents.OnFacebookLogin -= OnFacebookLoginEvent;
            GameEvents.OnFacebookLogout -= OnFacebookLogoutEvent;
            GameEvents.OnGooglePlayLogin -= OnPlayGamesLoggedin;
        }

        public override void Show()
        {
            base.Show();
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen, false);

            // The label names the action that is available: Logout when already logged in, Login
            // otherwise.
            if (FacebookLeaderBoard.Instance.IsLogIn())
            {
                facebookButton.text = "Logout";
            }
            else
            {
                facebookButton.text = "Login";
            }

            SetMusicAndSound();
            // The label was set to the current count just above, so the count runs from that value
            // to itself.
            OnCoinCountChanged();
        }

        public override void Hide()
        {
            base.Hide();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose, false);
        }


        public void OnHome()
        {
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick, false);
            Hide();
        }

        void OnCoinCountChanged()
        {
            // The start value is parsed from the label's text, so the label must hold a plain
            // integer when this runs.
            StartCoroutine(Helper.CountTo(coinCount, int.Parse(coinCount.text), Singleton<Data>.Instance.sessionData.GetCoinCount(), 0.7f, null, null));
        }

        public void OnToggleSound()
        {
            // 0 means off. Any other stored value is treated as on and switched to 0.
            if (Singleton<Data>.Instance.sessionData.GetSound() == 0)
            {
                Singleton<Data>.Instance.sessionData.SetSound(1);
            }
            else
            {
                Singleton<Data>.Instance.sessionData.SetSound(0);
            }

            SetMusicAndSound();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick, false);
            Singleton<AudioManager>.Instance.ToggleSFX();
        }

        public void OnToggleMusic()
        {
            if (Singleton<Data>.Instance.sessionData.GetMusic() == 0)
            {
                Singleton<Data>.Instance.sessionData.SetMusic(1);
            }
            else
            {
                Singleton<Data>.Instance.sessionData.SetMusic(0);
            }

            SetMusicAndSound();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick, false);
            Singleton<AudioManager>.Instance.ToggleMusic();
        }

        private void SetMusicAndSound()
        {
            // Any value other than 0 shows the on sprite. overrideSprite replaces the shown sprite
            // without changing the image's base sprite.
            if (Singleton<Data>.Instance.sessionData.GetSound() == 0)
            {
                soundButton.GetComponent<Image>().overrideSprite = off;
            }
            else
            {
                soundButton.GetComponent<Image>().overrideSprite = on;
            }
            if (Singleton<Data>.Instance.sessionData.GetMusic() == 0)
            {
                musicButton.GetComponent<Image>().overrideSprite = off;
            }
            else
            {
                musicButton.GetComponent<Image>().overrideSprite = on;
            }
        }

        public void OnFacebookLogin()
        {
            // When already logged in, isButtonPressed is set on the leaderboard object before
            // signing out.
            if (!FacebookLeaderBoard.Instance.IsLogIn())
            {
                FacebookLeaderBoard.Instance.FBloginBtn();
            }
            else
            {
                FacebookLeaderBoard.Instance.isButtonPressed = true;
                FacebookLeaderBoard.Instance.SignOut();
            }
        }

        public void OnGooglePlayGames()
        {
            // If the player is already signed in, the Play Games popup opens at once. Otherwise
            // sign-in starts, and OnPlayGamesLoggedin finishes the job when the login event fires.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Social.localUser.authenticated)
                {
                    Hide();
                    Singleton<ViewController>.Instance.ShowPopup(PopupName.GooglePlayGames);
                    isButtonClicked = false;
                }
                else
                {
                    isButtonClicked = true;
                    LeaderboardHandler.Instance.SignIn();
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }
        }


        public void OnFacebookLoginEvent()
        {
            facebookButton.text = "Logout";

        }

        public void OnFacebookLogoutEvent()
        {
            facebookButton.text = "Login";
        }

        private void OnPlayGamesLoggedin()
        {
            if (isButtonClicked)
            {
                // Cleared before the check, so a later login event does nothing even if this one
                // finds no authenticated user.
                isButtonClicked = false;

                if (Social.localUser.authenticated)
                {
                    Hide();
                    ToastPlugin.ToastHelper.ShowToast("You have logged in successfully", false);
                    Singleton<ViewController>.Instance.ShowPopup(PopupName.GooglePlayGames);
                }
            }
        }


    } // class PopupSettings
} // namespace TeltaNex
