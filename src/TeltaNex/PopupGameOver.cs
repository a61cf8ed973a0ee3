/*
 * Runs the end-of-run result popup. Show picks a title by comparing the ball's distance with the
 * high score, fills the collect labels, spends a CrazyBall charge and a starter-pack round,
 * advances the interstitial counter and rebuilds the challenge list. A Helper.Execute callback
 * then re-enables the buttons and animates the earnings and coin labels. The player is paid
 * through OnCollect (plain amount) or through DoubleReward (doubled amount), which OnCollectDouble
 * only requests by showing a rewarded ad. Each payout uses up a MagicalBat charge when one is
 * held, submits the highest distance, schedules Hide and moves the game to LevelUp or Ready based
 * on isLevelUp, which the GameEvents.OnLevelUp subscription sets.
 */
using UnityEngine;
using UISystem;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TeltaNex
{
	public class PopupGameOver : Popup {

		/// <summary>
		/// Counted up from 0 to the run's earnings by the Show callback, wrapped in the rich-text
		/// prefix and suffix passed to Helper.CountTo.
		/// </summary>
		public Text earningText;
		/// <summary>
		/// Shows the plain payout, already doubled when a MagicalBat charge is held, so it matches
		/// what OnCollect credits.
		/// </summary>
		public Text collectText;          
		/// <summary>
		/// Shows the doubled payout, which is four times the earnings when a MagicalBat charge is
		/// held, so it matches what DoubleReward credits.
		/// </summary>
		public Text collectDoubleText;    
		/// <summary>
		/// Show turns this button on inside its delayed callback, and OnCollect and DoubleReward
		/// turn it off at payout, so a second press cannot pay again.
		/// </summary>
		public GameObject collectButton;  
		public GameObject collectDoubleButton;
		/// <summary>
		/// Must hold a plain integer, because OnCoinCountChanged parses it as the starting value of
		/// the count animation.
		/// </summary>
		public Text coinCount;            
		public Text title;

        public Transform ChallenegesContainer;
        /// <summary>
        /// Holds only the items PopulateChallenegesList created; ClearList destroys every entry on
        /// the next Show, so nothing else should be added here.
        /// </summary>
        public List<ChallenegeItem> Items;
        public ChallengeData allchallengeData;

		[Header("ChallengeItem Prefab")]
        public ChallenegeItem challenegeItem;

        /// <summary>
        /// Counts Show calls toward the next interstitial ad and is compared with the remote
        /// intertestialAfterShot value.
        /// </summary>
        public int count;

        /// <summary>
        /// Set by either payout path and cleared on each Show; Hide uses it to decide whether it
        /// still has to pay the plain amount.
        /// </summary>
        public bool isCollected;
        /// <summary>
        /// Raised by the level-up event while the popup is enabled; it picks the route taken after
        /// payout and is cleared at the end of Hide.
        /// </summary>
        public bool isLevelUp;

      
        public void Start()
        {
            // Starting at 1 means that with a remote value of N, the first interstitial comes on
            // the Nth Show.
            count = 1;
        }

       
        public override void Show ()
        {
            Singleton<AdsManager>.Instance.ShowBannerAd(BannerID.Result_Screen);
            // Reset on every Show so that Hide's fallback payout can run again for this round.
            isCollected = false;

			base.Show ();
            PopulateChallenegesList();

                // The ratio of the ball's z distance to the stored high-score position picks the
                // title. For example, a ball at z 45 against a high score of 50 gives 0.9, which
                // is close.
                float highscore = Singleton<Data>.Instance.sessionData.GetHighScorePosition();
                float ball = Singleton<BallScript>.Instance.gameObject.transform.position.z;

                // If the stored high score is 0, a positive z gives infinity and takes the first
                // branch, while 0/0 gives NaN, matches no branch and leaves the previous title in
                // place.
                float factor = ball / highscore;
                Debug.Log(factor);

                // The order matters: the 0.5 check must come before 0.7 and 1, because each
                // later branch only covers the band above the earlier ones.
                if (factor >= 1f)
                {
                    title.text = "Well Done!! You are doing better!";
                }
                else if (factor < 0.5f)
                {
                    title.text = "You need to work hard next time!";
                }
                else if (factor < 0.7f)
                {
                    title.text = "You can do better!";
                }
                else if (factor < 1f)
                {
                    title.text = "You were close! \nBetter luck next time";
                }


            // The labels are computed before OnCollect or DoubleReward uses up the MagicalBat
            // charge, so they show what will be paid. For example, with earnings of 100 and a
            // charge held they read 200 and 400; without a charge they read 100 and 200.
            if (Singleton<Data>.Instance.sessionData.GetSpecialPower (SpecialPowerType.MagicalBat) > 0)
            {
                collectText.text = "Collect ₹" + (Singleton<Data>.Instance.sessionData.GetEarnedMoney() * 2).ToString();
                collectDoubleText.text = "Double ₹" + (4 * Singleton<Data>.Instance.sessionData.GetEarnedMoney()).ToString();
            }
            else
            {
                collectText.text = "Collect ₹" + (Singleton<Data>.Instance.sessionData.GetEarnedMoney()).ToString();
                collectDoubleText.text = "Double ₹" + (2 * Singleton<Data>.Instance.sessionData.GetEarnedMoney()).ToString();
            }
          
			// One CrazyBall charge is spent per game-over screen, and only when the count is
			// positive, so it does not drop below zero here.
			if (Singleton<Data>.Instance.sessionData.GetSpecialPower (SpecialPowerType.CrazyBall) > 0)
            {
                Singleton<Data>.Instance.sessionData.SetSpecialPower(SpecialPowerType.CrazyBall, (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.CrazyBall) - 1));
  }

            // The buttons become interactable only inside this Helper.Execute callback (given
            // 0.5), so until it runs they stay as the previous payout left them.
            Helper.Execute(this, () => 
            {
				collectDoubleButton.GetComponent<Button> ().interactable = true;
				collectButton.GetComponent<Button> ().interactable = true;

		
                StartCoroutine(Helper.CountTo(earningText, 0, Singleton<Data>.Instance.sessionData.GetEarnedMoney(), 0.7f, "You earned <color=\"darkblue\"> ₹", "\n</color>  this run"));
                // The text is set to the current count just before OnCoinCountChanged runs, so
                // that call's CountTo starts from this same number.
                coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
                Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen);
                OnCoinCountChanged();
            }, 0.5f);
			

            // For example, with a remote value of 3, count goes 1→2 and 2→3 on the first two
            // Shows, and the third Show matches, shows the ad and resets to 1. A value of 1
            // matches on every Show.
            if (count == Singleton<Data>.Instance.remoteData.intertestialAfterShot)
            {
                count = 1;
                Singleton<AdsManager>.Instance.ShowIntertestialAd(IntertestialAdID.Result_Screen);
            }
            else
            {
                count++;
            }

             // Friend and global leaderboards are refreshed only for a logged-in Facebook session.
             if (FacebookLeaderBoard.Instance.IsLogIn())
             {
                 FacebookLeaderBoard.Instance.FriendScores();
                 FacebookLeaderBoard.Instance.GetGlobalLeaderboard();
             }

            // The starter-pack round count goes down by one on every Show of this popup.
            Singleton<Data>.Instance.sessionData.SetStarterPackRoundsCount((Singleton<Data>.Instance.sessionData.GetStarterPackRoundsCount() - 1));

        }

        // Increments Score Text
        void OnCoinCountChanged()
        {
            // Animates from the number currently shown to the stored coin count;
            // System.Int32.Parse throws if the label does not hold a plain integer.
            StartCoroutine(Helper.CountTo (coinCount, System.Int32.Parse (coinCount.text),
				Singleton<Data>.Instance.sessionData.GetCoinCount (), 0.7f));
        }


		public override void Hide ()
        {
            base.Hide();

            // Switches the banner back from the result-screen placement that Show requested.
            Singleton<AdsManager>.Instance.ShowBannerAd(BannerID.Ingame);
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose);

            // The rate-us popup appears only when no level-up is pending, the stored DontShowMe
            // flag is 0 and at least 7 shots have been counted. Resetting shotCount means it can
            // appear again only after another 7 shots.
            if (!isLevelUp  && (EncryptedPrefs.GetInt("DontShowMe") == 0))
            {
                if (Singleton<Batsman>.Instance.shotCount >= 7)
                {
                    Singleton<ViewController>.Instance.ShowPopup(PopupName.RateUs);
                    Singleton<Batsman>.Instance.shotCount = 0;
                }
            }

           

            // This handles closing without a choice. It pays the plain amount, and OnCollect then
            // schedules a second Hide call; it still reads isLevelUp, so the flag is cleared after.
            if (!isCollected)
            {
                OnCollect();
            }

            isLevelUp = false;
        }

        public void OnCollect()
        {
            // Set before anything else so that the Hide scheduled below, and any Hide that called
            // this method, skips the fallback payout.
            isCollected = true;

            Singleton<GameWorldEffects>.Instance.CoinScatter(false);
			// Both buttons are disabled at once so neither payout path can run a second time from
			// a press.
			collectDoubleButton.GetComponent<Button> ().interactable = false;
			collectButton.GetComponent<Button> ().interactable = false;



            // Add earned money
            if (Singleton<Data>.Instance.sessionData.GetSpecialPower (SpecialPowerType.MagicalBat) > 0)
            {
                // Uses up one MagicalBat charge per payout and pays twice the earnings, for
                // example 200 for a run that earned 100.
                Singleton<Data>.Instance.sessionData.SetSpecialPower(SpecialPowerType.MagicalBat, (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.MagicalBat) - 1));
                Singleton<Data>.Instance.sessionData.AddTotalCash (Singleton<Data>.Instance.sessionData.GetEarnedMoney () * 2);
            }
            else
            {
                Singleton<Data>.Instance.sessionData.AddTotalCash (Singleton<Data>.Instance.sessionData.GetEarnedMoney ());
            }

             if (FacebookLeaderBoard.Instance.IsLogIn())
             {
            // Both submissions send the highest distance covered, not this run's distance. The
            // LeaderboardHandler call below runs whether or not Facebook is logged in.
            FacebookLeaderBoard.Instance.SubmitScore(Singleton<Data>.Instance.sessionData.GetHighestDistanceCovered());
                 
             }

            LeaderboardHandler.AddScoreToLeaderboard("YOUR_LEADERBOARD_ID", Singleton<Data>.Instance.sessionData.GetHighestDistanceCovered());

            // Animate Coins	
            Singleton<AudioManager>.Instance.PlayClip (ClipType.CoinsCollect);

            // Close score display and fade at max
            Helper.Execute(this, () => 
            {
                Hide();
            }, 1f);
           

          


            // isLevelUp is read now, while still set; Hide clears it afterwards. On the level-up
            // route the state change and the LevelUp popup are given later values (1.0 and 1.5)
            // than the Hide call.
            if (isLevelUp)
            {
                Helper.Execute(this, () =>
                {
                    Singleton<Data>.Instance.sessionData.ChangeState (GameState.LevelUp);
                }, 1.0f);

                Helper.Execute(this, () =>
                {
                    Singleton<ViewController>.Instance.ShowPopup(PopupName.LevelUp);
                    Singleton<BlackFade>.Instance.DoFade(0.3f);
                }, 1.5f);
            }
            else
            {
                Helper.Execute(this, () => 
                {
                    Singleton<Data>.Instance.sessionData.ChangeState (GameState.Ready);
                    Singleton<BlackFade>.Instance.DoFade(0.3f);
                }, 1f);
            }




            // Both checks are evaluated, but CurrentActiveIndex cannot be 0 and 1 at once, so at
            // most one tutorial flag is stored and the tutorial switched off per payout.
            if (Singleton<TutorialsHandler>.Instance.isTutorialActive)
            {
                if ((EncryptedPrefs.GetInt("IsBatSwingShown") == 0) && Singleton<TutorialsHandler>.Instance.CurrentActiveIndex == 0)
                {
                    EncryptedPrefs.SetInt("IsBatSwingShown", 1);
                    Singleton<TutorialsHandler>.Instance.isTutorialActive = false;
                }

                if ((EncryptedPrefs.GetInt("IsPerfectSwingShown") == 0) && Singleton<TutorialsHandler>.Instance.CurrentActiveIndex == 1)
                {
                    EncryptedPrefs.SetInt("IsPerfectSwingShown", 1);
                    Singleton<TutorialsHandler>.Instance.isTutorialActive = false;
                }
            }

        }

        public void OnCollectDouble()
        {


            // The ad is requested only when the device has a network, the Reward_Double view cap
            // allows it and a video is available; each failure shows a toast and leaves the popup
            // open with no payout.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Data>.Instance.sessionData.CanViewAd(CapVariable.Reward_Double))
                {
                    if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Reward_Double))
                    {
                        Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Reward_Double, PopupName.GameOver);
                    }
                    else
                        ToastPlugin.ToastHelper.ShowToast("No Video available", false);

                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("No Video available", false);
                }


            }
            else
            {
                 ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }

        }

      
        public void DoubleReward()
        {
            // Set first so the scheduled Hide does not also pay the plain amount.
            isCollected = true;
            // Counts this doubled payout against the same Reward_Double cap that OnCollectDouble
            // checks through CanViewAd.
            Singleton<Data>.Instance.sessionData.Reward_double_Cap_value++;
            Singleton<GameWorldEffects>.Instance.CoinScatter(true);
			collectDoubleButton.GetComponent<Button> ().interactable = false;
			collectButton.GetComponent<Button> ().interactable = false;

            // Add reward
            if (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.MagicalBat) > 0)
            {
                Singleton<Data>.Instance.sessionData.SetSpecialPower(SpecialPowerType.MagicalBat, (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.MagicalBat) - 1));
                // Uses up a MagicalBat charge and pays four times the earnings, for example 400
                // for a run that earned 100; without a charge the run pays 200.
                Singleton<Data>.Instance.sessionData.AddTotalCash (Singleton<Data>.Instance.sessionData.GetEarnedMoney () * 4);
            }
            else
            {
                Singleton<Data>.Instance.sessionData.AddTotalCash (Singleton<Data>.Instance.sessionData.GetEarnedMoney () * 2);
            }
          

             if (FacebookLeaderBoard.Instance.IsLogIn())
             {
            FacebookLeaderBoard.Instance.SubmitScore(Singleton<Data>.Instance.sessionData.GetHighestDistanceCovered());
         }

            LeaderboardHandler.AddScoreToLeaderboard("YOUR_LEADERBOARD_ID", Singleton<Data>.Instance.sessionData.GetHighestDistanceCovered());

            // Animate Coins	
            Singleton<AudioManager>.Instance.PlayClip (ClipType.CoinsCollect);

			


            // Close score display and fade at max
            Helper.Execute(this, () => 
            {
                Hide();
            }, 1f);

           

            // Follows the same post-payout route as OnCollect, chosen by isLevelUp before Hide
            // clears it.
            if (isLevelUp)
            {
                Helper.Execute(this, () =>
                {
                    Singleton<Data>.Instance.sessionData.ChangeState (GameState.LevelUp);
                  
                }, 1.0f);

                Helper.Execute(this, () =>
                {
                    Singleton<ViewController>.Instance.ShowPopup(PopupName.LevelUp);
                    Singleton<BlackFade>.Instance.DoFade(0.3f);
                }, 1.5f);
            }
            else
            {
                Helper.Execute(this, () => 
                {
                    Singleton<Data>.Instance.sessionData.ChangeState(GameState.Ready);
                    Singleton<BlackFade>.Instance.DoFade(0.3f);
                }, 1f);
            }

            // Same tutorial bookkeeping as in OnCollect: at most one flag is stored, chosen by the
            // active tutorial index.
            if (Singleton<TutorialsHandler>.Instance.isTutorialActive)
            {
                if ((EncryptedPrefs.GetInt("IsBatSwingShown") == 0) && Singleton<TutorialsHandler>.Instance.CurrentActiveIndex == 0)
                {
                    EncryptedPrefs.SetInt("IsBatSwingShown", 1);
                    Singleton<TutorialsHandler>.Instance.isTutorialActive = false;
                }

                if ((EncryptedPrefs.GetInt("IsPerfectSwingShown") == 0) && Singleton<TutorialsHandler>.Instance.CurrentActiveIndex == 1)
                {
                    EncryptedPrefs.SetInt("IsPerfectSwingShown", 1);
                    Singleton<TutorialsHandler>.Instance.isTutorialActive = false;
                }
            }

        }




        void OnLevelUp ()
		{
			// Only records the level-up; the LevelUp state and popup are applied after the player
			// collects.
			isLevelUp = true;
		}

        void OnEnable()
        {
            // Subscribed only while enabled and removed in OnDisable, so level-ups raised while
            // the popup is inactive are not recorded.
            GameEvents.OnLevelUp += OnLevelUp;
        }

        void OnDisable()
        {
            GameEvents.OnLevelUp -= OnLevelUp;
        }

        public void PopulateChallenegesList()
        {
            ClearList(); // Clear the list
            // Creates one item under the container for each current challenge, in the order they
            // are stored.
            foreach (Challenge data in allchallengeData.challenegeData.currentChallenges)
            {
                ChallenegeItem item = Instantiate(challenegeItem, ChallenegesContainer);
                // Each item is filled with its challenge and marked as belonging to the game-over
                // screen before it is tracked in Items.
                item.setItem(data, false);
                item.isGameOverScreen = true;
                Items.Add(item);
            }
        }

        void ClearList()
        {
            // Unity's Destroy removes the objects at the end of the frame, while Items.Clear drops
            // the references immediately, so the new items can be added in the same call.
            foreach (ChallenegeItem item in Items)
            {
                Destroy(item.gameObject);
            }
            Items.Clear();
        }
    }
}
