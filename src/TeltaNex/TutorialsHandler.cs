/*
 * Runs a chain of one-time tutorial screens for a batting game. Each Start method shows a screen
 * by index, fades in a dark overlay and adds one to the session's tutorial counter. The matching
 * On...Action method performs the game step, hides the screen and stores a flag in EncryptedPrefs
 * so the screen is not offered again. Screen state is shared through isTutorialActive and
 * CurrentActiveIndex, so a show must come before any hide. When the game enters the Ready state,
 * StateChanged starts the first unseen tutorial among bat swing, perfect swing and upgrade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UISystem;
using UnityEngine.UI;
using TeltaNex;

namespace TeltaNex
{
    public class TutorialsHandler : Singleton<TutorialsHandler>
    {
        /// <summary>
        /// Full-screen image whose alpha the fades move toward 0.7 or 0; it is disabled whenever
        /// the overlay is hidden.
        /// </summary>
        public Image Overlay;
        public bool isTutorialActive;
        /// <summary>
        /// Indexed by the numbers passed to ShowTutorial: 0 bat swing, 1 perfect swing, 2 bounce, 3
        /// bat shop, 4 ball shop, 5 upgrade and 6 not enough balls. Every Start method only works
        /// if the array holds at least seven entries.
        /// </summary>
        public GameObject[] TutorialScreens;
        /// <summary>
        /// Starts at -1 and holds the last index shown; HideActiveTutorial reads it only while
        /// isTutorialActive is set.
        /// </summary>
        public int CurrentActiveIndex;
        /// <summary>
        /// Raised by StartPerfectHitTutorial and cleared by OnPerfectSwingAction.
        /// </summary>
        public bool fixArrowForPerfect=false;
        /// <summary>
        /// Raised by both the perfect-hit and the bounce starts, and cleared only by
        /// OnBounceAction.
        /// </summary>
        public bool CheckForBounce = false;

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps the static event from calling
            // a disabled handler.
            GameEvents.OnStateChanged += StateChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnStateChanged -= StateChanged;
        }

        void StateChanged()
        {
            // Automatic tutorials run only while the counter is at most the number of screens and
            // the player level is below 10. For example, a player at level 10 gets none.
            if (Data.Instance.sessionData.GetCurrentTutorialNumber() <= TutorialScreens.Length && Data.Instance.sessionData.GetPlayerLevel() < 10)
            {

                switch (Data.Instance.sessionData.CurrentState())
                {
                    case GameState.Ready:

                            // Start methods never change these flags, so the three conditions are
                            // mutually exclusive. Each Ready state therefore shows at most one
                            // tutorial: the first whose flag is still 0.
                            if (EncryptedPrefs.GetInt("IsBatSwingShown") == 0)
                            {
                                ShowNextTutorial();
                            }

                            if (EncryptedPrefs.GetInt("IsPerfectSwingShown") == 0 && EncryptedPrefs.GetInt("IsBatSwingShown") == 1)
                            {
                                ShowNextTutorial();
                            }

                            if (EncryptedPrefs.GetInt("IsUpgradeShown") == 0 && EncryptedPrefs.GetInt("IsPerfectSwingShown") == 1 && EncryptedPrefs.GetInt("IsBatSwingShown") == 1)
                            {
                                ShowNextTutorial();
                            }

                        break;

                }
            }
        }

        void Start()
        {
            // -1 marks that no screen is active, and the overlay stays off until ShowBlackFade
            // enables it.
            CurrentActiveIndex = -1;
            Overlay.enabled = false;
        }

        #region BatSwing Action Tutorial

        public void ShowTutorial(int Index)
        {
            // Screens 0, 1, 2 and 5 first close any open popup, while screens 3, 4 and 6 leave
            // popups as they are.
            if (Index == 0 || Index == 1 || Index == 2 || Index == 5)
            {
                ViewController.Instance.DisableOpenPopup();
            }

            Debug.Log("Showing Tut " + Index);
            isTutorialActive = true;
            CurrentActiveIndex = Index;
            // The fade runs as a coroutine over later frames, while the screen itself is activated
            // at once.
            StartCoroutine(ShowBlackFade(0.2f));
            TutorialScreens[CurrentActiveIndex].SetActive(true);
        }

        public void HideActiveTutorial()
        {
            // The guard stops a hide from indexing the array with -1 when nothing has been shown.
            // Callers clear the flag themselves.
            if (isTutorialActive)
            {
                TutorialScreens[CurrentActiveIndex].SetActive(false);
                StartCoroutine(HideBlackFade(0.2f));
            }
        }

        IEnumerator ShowBlackFade(float Duration)
        {
            Overlay.enabled = true;
            float counter = 0;

            while (counter < Duration)
            {
                // Unscaled time keeps the fade moving while timeScale is 0 during the bounce
                // tutorial. Each frame lerps from the current alpha with t = counter / Duration,
                // so alpha reaches 0.7 once t hits 1. For example, with Duration 0.2 and 0.05 s
                // frames, t goes 0.25, 0.5, 0.75, 1.
                counter += Time.unscaledDeltaTime;

                var alpha = Mathf.Lerp(Overlay.color.a, 0.7f, counter / Duration);

                Overlay.color = new Color(Overlay.color.r, Overlay.color.g, Overlay.color.b, alpha);

                yield return null;

            }

        }

        IEnumerator HideBlackFade(float Duration)
        {

            float counter = 0;

            while (counter < Duration)
            {
                // This mirrors the fade-in toward alpha 0 and also uses unscaled time.
                counter += Time.unscaledDeltaTime;

                var alpha = Mathf.Lerp(Overlay.color.a, 0, counter / Duration);

                Overlay.color = new Color(Overlay.color.r, Overlay.color.g, Overlay.color.b, alpha);

                yield return null;

            }

            // The image is disabled only after the loop, so the fade-out is shown in full first.
            Overlay.enabled = false;

        }

        public void ShowNextTutorial()
        {
            // Checks the flags in the fixed order bat swing, perfect swing, upgrade. Nothing
            // starts if all three are set.
            if (EncryptedPrefs.GetInt("IsBatSwingShown") == 0)
            {
                StartBatSwingTutorial();
            }
            else if (EncryptedPrefs.GetInt("IsPerfectSwingShown") == 0)
            {
                StartPerfectHitTutorial();
            }
            else if (EncryptedPrefs.GetInt("IsUpgradeShown") == 0)
            {
                StartUpgradeTutorial();
            }
        }

        public void StartBatSwingTutorial()
        {

            ShowTutorial(0);

            // Each Start method adds one to the session counter, which StateChanged compares with
            // the screen count.
            Data.Instance.sessionData.SetCurrentTutorialNumber(Data.Instance.sessionData.GetCurrentTutorialNumber() + 1);

        }

        public void OnBatSwingAction()
        {
            // Follows the same hit sequence as OnPerfectSwingAction, but a centred hit scores
            // Better instead of Perfect, and no flag is stored here.
            BallScript.Instance.CanBounce = false;
            Batsman.Instance.TapCount = 3;
            SpeedometerHandler.Instance.DoArrowEffectOnSelect();
            AudioManager.Instance.PlayClip(ClipType.TabClick);

            Data.Instance.sessionData.ChangeState(GameState.Bowling);

            float directionValue = SpeedometerHandler.Instance.DirectionValue;

            // A direction within ±1 counts as centred and also triggers the perfect-hit challenge.
            // Within ±5 scores Better, and anything wider scores Good. For example, 3.2 gives
            // Better and 7 gives Good.
            if (Helper.IsBetween(directionValue, -1f, 1f))
            {
                Batsman.Instance.currentShot = Shot.Better;

                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.perfecthit);
            }
            else if (Helper.IsBetween(directionValue, -5f, 5f))
            {
                Batsman.Instance.currentShot = Shot.Better;
            }
            else
            {
                Batsman.Instance.currentShot = Shot.Good;
            }

            // The ball is switched to non-kinematic with gravity off before DoBowling is called.
            Baller.Instance.Ball.transform.GetComponent<Rigidbody>().useGravity = false;

            Baller.Instance.Ball.transform.GetComponent<Rigidbody>().isKinematic = false;

            ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.BallHit);

            Baller.Instance.DoBowling();

            Batsman.Instance.shotCount++;

            HideActiveTutorial();
        }

        #endregion

        #region perfecthit Tutorial

        public void StartPerfectHitTutorial()
        {
            // Ignored while another tutorial is active, so it cannot replace the open screen.
            if (!isTutorialActive)
            {

                ShowTutorial(1);

                Data.Instance.sessionData.SetCurrentTutorialNumber(Data.Instance.sessionData.GetCurrentTutorialNumber() + 1);

                // Both flags stay raised after this tutorial; OnPerfectSwingAction clears only
                // fixArrowForPerfect.
                fixArrowForPerfect = true;
                CheckForBounce = true;
            }
        }

        public void OnPerfectSwingAction()
        {
            BallScript.Instance.CanBounce = false;
            Batsman.Instance.TapCount = 3;
            SpeedometerHandler.Instance.DoArrowEffectOnSelect();
            AudioManager.Instance.PlayClip(ClipType.TabClick);

            Data.Instance.sessionData.ChangeState(GameState.Bowling);

            float directionValue = SpeedometerHandler.Instance.DirectionValue;

            if (Helper.IsBetween(directionValue, -1f, 1f))
            {
                Batsman.Instance.currentShot = Shot.Perfect;

                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.perfecthit);
            }
            else if (Helper.IsBetween(directionValue, -5f, 5f))
            {
                Batsman.Instance.currentShot = Shot.Better;
            }
            else
            {
                Batsman.Instance.currentShot = Shot.Good;
            }

            Baller.Instance.Ball.transform.GetComponent<Rigidbody>().useGravity = false;

            Baller.Instance.Ball.transform.GetComponent<Rigidbody>().isKinematic = false;

            ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.BallHit);

            Baller.Instance.DoBowling();

            Batsman.Instance.shotCount++;

            HideActiveTutorial();

            isTutorialActive = false;

            // With this flag set, ShowNextTutorial moves on to the upgrade tutorial next time.
            EncryptedPrefs.SetInt("IsPerfectSwingShown", 1);
            fixArrowForPerfect = false;
        }


        #endregion

        #region Bounce Tutorial

        public void StartBounceTutorial()
        {
            ShowTutorial(2);

            Data.Instance.sessionData.SetCurrentTutorialNumber(Data.Instance.sessionData.GetCurrentTutorialNumber() + 1);

            CheckForBounce = true;

            // Pauses the game until OnBounceAction sets timeScale back to 1.
            Time.timeScale = 0f;

        }

        public void OnBounceAction()
        {

            // Time is restored before DoBounce, so the bounce runs at normal speed.
            Time.timeScale = 1f;

            Baller.Instance.DoBounce();

            // Decrements the batsman's tap count by one.
            Batsman.Instance.TapCount--;

            BallScript.Instance.CanBounce = false;

            HideActiveTutorial();

            isTutorialActive = false;

            EncryptedPrefs.SetInt("IsBounceShown", 1);

            CheckForBounce = false;

        }

        #endregion

        #region Bat Selection Tutorial

        public void StartShopBatTutorial()
        {

            ShowTutorial(3);

            Data.Instance.sessionData.SetCurrentTutorialNumber(Data.Instance.sessionData.GetCurrentTutorialNumber() + 1);

        }

        /// <summary>
        /// Selects bat 1 through the shop popup's bat module, then hides the screen and stores the
        /// flag.
        /// </summary>
        public void OnShopBatAction()
        {
            ((ModuleBatSelection)ViewController.Instance.GetPopup<PopupShop>(PopupName.Shop).batSelection).OnSelectBat(1);

            HideActiveTutorial();
            isTutorialActive = false;

            EncryptedPrefs.SetInt("IsBatShopShown", 1);

        }

        #endregion

        #region Ball Selection Tutorial

        public void StartBallShopTutorial()
        {

            ShowTutorial(4);

            Data.Instance.sessionData.SetCurrentTutorialNumber(Data.Instance.sessionData.GetCurrentTutorialNumber() + 1);

        }

        /// <summary>
        /// Selects ball 1 through the shop popup's ball module, then hides the screen and stores
        /// the flag.
        /// </summary>
        public void OnBallShopAction()
        {
            ((ModuleBallSelection)ViewController.Instance.GetPopup<PopupShop>(PopupName.Shop).ballSelection).OnSelectBall(1);

            HideActiveTutorial();

            EncryptedPrefs.SetInt("IsBallShopShown", 1);

            isTutorialActive = false;
        }

        #endregion

        #region Upgradation Tutorial

        public void StartUpgradeTutorial()
        {

            ShowTutorial(5);

            Data.Instance.sessionData.SetCurrentTutorialNumber(Data.Instance.sessionData.GetCurrentTutorialNumber() + 1);

        }

        public void OnUpgradeAction()
        {
            // These hide-and-flag handlers do no game step of their own.
            HideActiveTutorial();

            isTutorialActive = false;

            EncryptedPrefs.SetInt("IsUpgradeShown", 1);
        }

        #endregion

        #region No Enough Balls Tutorial

        public void StartNoEnoughBallsTutorials()
        {
            ShowTutorial(6);

            Data.Instance.sessionData.SetCurrentTutorialNumber(Data.Instance.sessionData.GetCurrentTutorialNumber() + 1);
        }

        public void OnNoEnoughBallsAction()
        {
            // Hides screen 6 and stores its flag, just as the upgrade handler does for screen 5.
            HideActiveTutorial();

            isTutorialActive = false;

            EncryptedPrefs.SetInt("IsNoEnoughShown", 1);
        }

        #endregion
    }
}
