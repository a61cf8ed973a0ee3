/*
 * Popup that pays out money earned while the game was closed, either at the base amount or, after
 * a rewarded video ad, at twice that amount. Show resets the collected flag and fills in the
 * labels a tenth of a second later. OnCollect and DoubleReward pay, lock both buttons, then hide
 * the popup and set the state to Ready after one second. Hide pays the base amount itself when
 * nothing has been collected yet, so closing the popup still gives the money, and isCollected
 * limits each showing to a single payment.
 */
using UnityEngine;
using UISystem;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;
namespace TeltaNex
{
    public class PopupOfflineEarning : Popup
    {
        public Text earningText;
        public Text collectText;
        public Text collectDoubleText;
        
        public GameObject collectButton;
        public GameObject collectDoubleButton;
        
        public Text coinCount;

        /// <summary>
        /// Set as soon as any payout happens during this showing; reset to false in Show.
        /// </summary>
        public bool isCollected = false;

        void OnEnable()
        {
            GameEvents.OnCoinCountChanged += OnCoinCountChanged;
        }

        void OnDisable()
        {
            GameEvents.OnCoinCountChanged -= OnCoinCountChanged;
        }

        void OnCoinCountChanged()
        {
            // Writes the new count straight into the label while the popup is enabled, with no
            // counting animation.
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
        }

        public override void Show()
        {
            base.Show();

            isCollected = false;

            Helper.Execute(this,delegate {
                SetupEarningData();
            }, 0.1f);
        }

        private void SetupEarningData()
        {
            // Multiplication binds before string concatenation, so an offline amount of 500 gives
            // "Collect ₹500" and "Double ₹1000".
            collectText.text = "Collect ₹"+Singleton<Data>.Instance.sessionData.GetOfflineMoney();
            collectDoubleText.text = "Double ₹"+2 * Singleton<Data>.Instance.sessionData.GetOfflineMoney();

            collectDoubleButton.GetComponent<Button>().interactable = true;
            collectButton.GetComponent<Button>().interactable = true;

            // Animates the earning label from 0 up to the offline amount over 0.7 seconds, wrapped
            // in the given prefix and suffix.
            StartCoroutine(Helper.CountTo(earningText, 0, Singleton<Data>.Instance.sessionData.GetOfflineMoney(), 0.7f, "You earned ₹","\nwhile offline"));
            
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();

            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen, false);

        }

        public override void Hide()
        {
            base.Hide();

            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose, false);

            // Reached only when the popup closes before OnCollect or DoubleReward has run. It pays
            // the base amount so the earning is not lost.
            if(!isCollected)
            {
                Singleton<GameWorldEffects>.Instance.CoinScatter(false);
                collectDoubleButton.GetComponent<Button>().interactable = false;
                collectButton.GetComponent<Button>().interactable = false;

                Singleton<Data>.Instance.sessionData.AddTotalCash(Singleton<Data>.Instance.sessionData.GetOfflineMoney());

                Singleton<AudioManager>.Instance.PlayClip(ClipType.CoinsCollect, false);
                
                isCollected = true;

            }

        }

        public void OnCollect()
        {

            Singleton<GameWorldEffects>.Instance.CoinScatter(false);
            collectDoubleButton.GetComponent<Button>().interactable = false;
            collectButton.GetComponent<Button>().interactable = false;

            Singleton<Data>.Instance.sessionData.AddTotalCash(Singleton<Data>.Instance.sessionData.GetOfflineMoney());

            Singleton<AudioManager>.Instance.PlayClip(ClipType.CoinsCollect, false);

            // Set before the delayed Hide runs, so that Hide does not pay a second time.
            isCollected = true;

            Helper.Execute(this,delegate {
                Hide();
            },1f);

            Helper.Execute(this,delegate {
                Singleton<Data>.Instance.sessionData.ChangeState(GameState.Ready);             
            },1f);
            
        }

        public void OnCollectDouble()
        {
            // No ad is requested without a network connection. The doubled payout is made in
            // DoubleReward, which is not called from this class.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
                return;
            }

            if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Reward_Double))
            {
                Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Reward_Double, PopupName.OfflineEarning);
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Video available", false);
                return;
            }
        }

        public void DoubleReward()
        {

            // Passes true to CoinScatter, where the single collect passes false.
            Singleton<GameWorldEffects>.Instance.CoinScatter(true);
            collectDoubleButton.GetComponent<Button>().interactable = false;
            collectButton.GetComponent<Button>().interactable = false;

            // For an offline amount of 500, this adds 1000.
            Singleton<Data>.Instance.sessionData.AddTotalCash(Singleton<Data>.Instance.sessionData.GetOfflineMoney() * 2);

            Singleton<AudioManager>.Instance.PlayClip(ClipType.CoinsCollect, false);

            isCollected = true;

            Helper.Execute(this,delegate {
                Hide();
            },1f);

            Helper.Execute(this,delegate {
            
                Singleton<Data>.Instance.sessionData.ChangeState(GameState.Ready);

            },1f);

        }

    } // class PopupOfflineEarning
} // namespace TeltaNex
