/*
 * Main menu screen that shows its upgrades, header and menu button modules at start and adapts
 * them to game state changes while enabled. Start runs the first-run setup and lowers the starter
 * pack session count by one. On each state change, it schedules the game over popup, locks or
 * unlocks the wicket button and the menu buttons, offers the starter pack when the state becomes
 * Ready, and refreshes the marker for a finished challenge with an uncollected reward.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using TeltaNex;

namespace TeltaNex
{
    public class ScreenMainMenu : Screen
    {
        public Module upgrades;
        public Module headerInfo;
        public Module menuButtons;
        public GameObject wicketHolder;
        public GameObject ChallengesMarker;


        void Start()
        {
            Init();
            // Runs once per Start of this screen. A count of 1 becomes 0, which
            // CheckForStarterPack treats as due.
            Singleton<Data>.Instance.sessionData.SetStarterPackSessionCount(Singleton<Data>.Instance.sessionData.GetStarterPackSessionCount() - 1);

        }

        // GameEvents //
        void OnEnable()
        {
            GameEvents.OnStateChanged += OnStateChanged;
            GameEvents.OnChallengeComplete += CheckForChallengeMarker;
        }

        // GameEvents //
        void OnDisable()
        {
            GameEvents.OnStateChanged -= OnStateChanged;
            GameEvents.OnChallengeComplete -= CheckForChallengeMarker;
        }

        public void OnStateChanged()
        {
            switch (Singleton<Data>.Instance.sessionData.CurrentState())
            {
                case GameState.GameOver:
                    // The game over popup opens 1.5 seconds after the state change.
                    Helper.Execute(this, delegate
                    {
                        Singleton<ViewController>.Instance.ShowPopup(PopupName.GameOver);
                    }, 1.5f);
                    break;

                case GameState.Bowling:
                case GameState.Out:
                    wicketHolder.GetComponent<Button>().interactable = false;
                    menuButtons.Hide();
                    break;

                // Ready also checks the starter pack; None does the same work without that check.
                case GameState.Ready:
                    CheckForStarterPack();
                    wicketHolder.GetComponent<Button>().interactable = true;
                    menuButtons.Show();
                    CheckForChallengeMarker();
                    break;

                case GameState.None:
                    wicketHolder.GetComponent<Button>().interactable = true;
                    menuButtons.Show();
                    CheckForChallengeMarker();
                    break;
            }
        }

        public void CheckForStarterPack()
        {
            // The starter pack is offered only when neither the offline earning popup nor the shop
            // popup is active, the pack has not been bought, and the upgrade flag is 1. Then
            // either counter at zero or below is enough.
            if (Singleton<ViewController>.Instance.GetPopup<PopupOfflineEarning>(PopupName.OfflineEarning).isActive == false &&
                Singleton<ViewController>.Instance.GetPopup<PopupShop>(PopupName.Shop).isActive == false &&
                EncryptedPrefs.GetInt("StarterPackPurchased") != 1 &&
                EncryptedPrefs.GetInt("IsUpgradeShown") == 1)
            {
                if (Singleton<Data>.Instance.sessionData.GetStarterPackSessionCount() <= 0 || Singleton<Data>.Instance.sessionData.GetStarterPackRoundsCount() <= 0)
                {
                    Singleton<ViewController>.Instance.ShowPopup(PopupName.StarterPack);
                }
            }
        }

        public void CheckForChallengeMarker()
        {
            // The marker is hidden first, then shown if any current challenge is completed but its
            // reward is not collected. With no such challenge, it stays hidden.
            ChallengesMarker.SetActive(false);
            foreach (Challenge c in Singleton<Data>.Instance.challengeData.challenegeData.currentChallenges)
            {
                if (c.isCompleted && !c.isRewardCollected)
                {
                    ChallengesMarker.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// The ball counter's button: WicketBarFull while every ball is there, else WatchWicketAd.
        /// </summary>
        public void OnWicketHolder()
        {
            // A ball count equal to or above the total counts as a full bar.
            if (Singleton<Data>.Instance.sessionData.GetBallCount() >= Singleton<Data>.Instance.sessionData.GetTotalBallCount())
                Singleton<ViewController>.Instance.ShowPopup(PopupName.WicketBarFull);
            else
                Singleton<ViewController>.Instance.ShowPopup(PopupName.WatchWicketAd);
        }

        private void Init()
        {
            upgrades.Show();
            headerInfo.Show();
            menuButtons.Show();            

            // First run only: stores ResetData as 1, turns music and sound on in session data and
            // toggles both audio channels.
            if (Singleton<Data>.Instance.sessionData.getFirstRunStatus())
            {
                Debug.Log("First Run Status" + Singleton<Data>.Instance.sessionData.getFirstRunStatus());
                Debug.Log("Test");
                EncryptedPrefs.SetInt("ResetData", 1);

                Singleton<Data>.Instance.sessionData.SetMusic(1);
                Singleton<Data>.Instance.sessionData.SetSound(1);

                Singleton<AudioManager>.Instance.ToggleMusic();
                Singleton<AudioManager>.Instance.ToggleSFX();

                // The first-run flag is cleared one second later, not at once.
                Helper.Execute(this, delegate
                {
                    Singleton<Data>.Instance.sessionData.setFirstRunStatus(0);
                }, 1f);
            }
        }

    } // class ScreenMainMenu
} // namespace TeltaNex
