/*
 * Leaderboard popup that shows either a login screen or the leaderboard with friends and global
 * tabs, animates a coin counter, and reacts to global login and logout events. A login started
 * from its own button sets Loggedinfromhere. The next login event then hides the popup and shows
 * it again two seconds later. Logout events switch back to the login screen even while the popup
 * is hidden.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNex
{
    public class PopupFaceookLeaderboard : Popup
    {
        public Module FriendsModule;
        public Module GlobalModule;
        public Button Btn_Friends;
        public Button Btn_Global;
        public Text coinCount;
        public GameObject LoginScreen;
        public GameObject LeaderBoardScreen;
        /// <summary>
        /// True only between OnFacebookLogin and the next login event or Hide.
        /// </summary>
        bool Loggedinfromhere = false;
        private void OnEnable()
        {
            GameEvents.OnCoinCountChanged += OnCoinCountChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnCoinCountChanged -= OnCoinCountChanged;
        }

        public void OnCoinCountChanged()
        {
            // int.Parse reads the shown number as the start value, so coinCount.text must hold a
            // whole number. Show writes the current count into it first.
            StartCoroutine(
                Helper.CountTo(coinCount, int.Parse(coinCount.text),
                Singleton<Data>.Instance.sessionData.GetCoinCount(),
                0.7f, null, null));
        }
        /// <summary>
        /// These handlers stay until the popup is destroyed, so they still fire while it is hidden.
        /// </summary>
        public void Start()
        {
            GameEvents.OnFacebookLogin += OnFacebookLoginEvent;
            GameEvents.OnFacebookLogout += OnFacebookLogoutEvent;
        }
        private void OnDestroy()
        {
            GameEvents.OnFacebookLogin -= OnFacebookLoginEvent;
            GameEvents.OnFacebookLogout -= OnFacebookLogoutEvent;
        }
        public override void Show()
        {
            base.Show();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen);
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
            // The tab defaults to friends only when the leaderboard screen is the one shown.
            if (FacebookLeaderBoard.Instance.IsLogIn())
            {
                LoginScreen.SetActive(false);
                LeaderBoardScreen.SetActive(true);
                OnSelect(0);
            }
            else
            {
                LoginScreen.SetActive(true);
                LeaderBoardScreen.SetActive(false);
            }
        }
        public void FBLoginSuccessFull()
        {
            // Chooses the screen from the stored FBLoggedIn value instead of IsLogIn. Any value
            // other than 1 keeps the login screen.
            if (EncryptedPrefs.GetInt("FBLoggedIn") == 1)
            {
                LoginScreen.SetActive(false);
                LeaderBoardScreen.SetActive(true);
            }
            else
            {
                LoginScreen.SetActive(true);
                LeaderBoardScreen.SetActive(false);
            }
        }

        public override void Hide()
        {
            base.Hide();
            // A login tapped here but cancelled or failed no longer reopens the popup later.
            Loggedinfromhere = false;
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose);
        }

        public void OnHome()
        {
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
            Hide();
        }
        public void OnFacebookLogin()
        {
            Loggedinfromhere = true;
            FacebookLeaderBoard.Instance.FBloginBtn();
        }
        /// <summary>
        /// Only index 1 picks the global tab, and any other index picks friends. The button of the
        /// open tab is disabled.
        /// </summary>
        public void OnSelect(int index)
        {
            if (index == 1)
            {
                FriendsModule.Hide();
                GlobalModule.Show();
                Btn_Friends.interactable = true;
                Btn_Global.interactable = false;
            }
            else
            {
                FriendsModule.Show();
                GlobalModule.Hide();
                Btn_Friends.interactable = false;
                Btn_Global.interactable = true;
            }
        }

        public void OnFacebookLoginEvent()
        {
            // Logins started elsewhere leave the popup as it is.
            if (Loggedinfromhere)
            {
                Hide();
                // ReopenScreen calls Show after two seconds, and Show checks IsLogIn again to pick
                // the screen.
                StartCoroutine(ReopenScreen());
                Loggedinfromhere = false;
            }
        }
        System.Collections.IEnumerator ReopenScreen()
        {
            yield return new WaitForSeconds(2f);
            Show();
        }
        public void OnFacebookLogoutEvent()
        {
            LoginScreen.SetActive(true);
            LeaderBoardScreen.SetActive(false);
        }
    }
}
