/*
 * Offers extra overs in return for a rewarded video ad. Show states how many overs the ad gives.
 * OnYes checks the network, the over-ad cap and ad availability before showing the ad, and
 * FillWicketBar hands out the reward. Each failed check shows a toast and does nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using TeltaNex;

namespace TeltaNex
{
    public class PopupWatchWicketAd : Popup
    {
        public Text Description_Text;
        public Button YesBtn;

        public override void Show()
        {
            base.Show();
            Description_Text.text = "WATCH   AN   AD\nTO   PLAY   "+Singleton<Data>.Instance.sessionData.GetCurrentOver()+"   OVERS ";
        }

        public void OnYes()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity ", false);
                return;
            }

            // A cap refusal and a missing video both show the same toast.
            if (Singleton<Data>.Instance.sessionData.CanViewAd(CapVariable.Over_Ads))
            {
                if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Add_Overs))
                {
                    Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Add_Overs, PopupName.WatchWicketAd);
                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("No Video available ", false);
                    return;
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Video available ", false);
                return;
            }
        }

        public void FillWicketBar()
        {
            Hide();
            // Raising Over_Ad_Cap_value records one more over ad watched.
            Singleton<Data>.Instance.sessionData.Over_Ad_Cap_value++;
            // Both ball counts become six per over. With a current over value of 3, the ball count
            // and the total are each set to 18.
            Singleton<Data>.Instance.sessionData.SetBallCount(Singleton<Data>.Instance.sessionData.GetCurrentOver() *6);
            Singleton<Data>.Instance.sessionData.SetTotalBallCount(Singleton<Data>.Instance.sessionData.GetCurrentOver() * 6);
            ToastPlugin.ToastHelper.ShowToast("Congratulations you have earned " + Singleton<Data>.Instance.sessionData.GetCurrentOver() + " overs ",false);
        }
    }// class PopupWatchWicketAd
} // namespace TeltaNex
