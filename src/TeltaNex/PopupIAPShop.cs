/*
 * Runs the in-app shop screen. Show fills the description labels from remote config and the price
 * labels from Purchaser, using Purchaser's offline price fields when the device has no network.
 * While the popup is enabled, the coin-count event keeps the coin label animated. Each buy button
 * checks reachability, then Purchaser initialization, and for some items prior ownership, showing
 * a toast for the first check that fails before raising the press flag and calling the matching
 * Purchaser method. The free-diamonds button goes through a rewarded ad with a view cap, and
 * AddReward credits the reward and counts it against that cap.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;

namespace TeltaNex
{
	public class PopupIAPShop : Popup {

        /// <summary>
        /// Show writes the stored count here before the popup opens, and OnCoinCountChanged parses
        /// it as the start of the animation, so it must hold a plain integer.
        /// </summary>
        public Text coinCount;

        public Text DiamondPack1_Text;
		public Text DiamondPack2_Text;
		public Text DiamondPack3_Text;
		public Text NoAds_Text;
		public Text CrazyBall_Text;
		public Text MagicalBat_Text;
		public Text Noball_Text;
		public Text  ArrowSlow_Text;
        public Text ArrowSlow_Desc_Text;

        public Text Magical_Desc_Text;
        public Text NoOfOver_Desc_Text;
        public Text CrazyBall_Desc_Text;
        public Text Free_Gems_Text;

        public Text DiamondPack1_Desc_Text;
        public Text DiamondPack2_Desc_Text;
        public Text DiamondPack3_Desc_Text;

        public Text StarterPack_Price;
        
        /// <summary>
        /// The scrolling shop content; Show moves it back to the same position each time it opens.
        /// </summary>
        public RectTransform Content;
        public Button Free_Gems_Button;

        /// <summary>
        /// These three labels show what the starter pack contains, all taken from remote config.
        /// </summary>
        public Text DiamondsText;
        public Text CoinsText;
        public Text OversText;
   

        void OnEnable()
        {
            // Coin changes animate the label only while the shop is enabled; OnDisable removes the
            // handler.
            GameEvents.OnCoinCountChanged += OnCoinCountChanged;
        }

        void OnDisable()
        {
            GameEvents.OnCoinCountChanged -= OnCoinCountChanged;
        }

        public void OnCoinCountChanged()
        {
            // Counts from the number currently shown to the stored coin count; System.Int32.Parse
            // throws if the label is not a plain integer.
            StartCoroutine(Helper.CountTo (coinCount, System.Int32.Parse (coinCount.text),
                Singleton<Data>.Instance.sessionData.GetCoinCount (), 0.7f));
        }

        public override void Show ()
		{

      

            // All pack sizes, power durations and starter-pack contents come from remote data, so
            // the labels follow whatever values that data holds when Show runs.
            DiamondPack1_Desc_Text.text = Singleton<Data>.Instance.remoteData.DiamondPack1.ToString();
            DiamondPack2_Desc_Text.text = Singleton<Data>.Instance.remoteData.DiamondPack2.ToString();
            DiamondPack3_Desc_Text.text = Singleton<Data>.Instance.remoteData.DiamondPack3.ToString();
            // Sets the world position's y and z to 0 and keeps x, so the list opens in the same
            // place each time.
            Content.transform.position = new Vector3(Content.position.x, 0, 0);
            Free_Gems_Text.text = "Get " + Singleton<Data>.Instance.remoteData.Free_Gems_Store_value + " Diamonds";
            ArrowSlow_Desc_Text.text = "Slows the Arrow Movement for " + Singleton<Data>.Instance.remoteData.ZoneSlow + " Shots" ;
            Magical_Desc_Text.text = "Get double money without watching Ads for " + Singleton<Data>.Instance.remoteData.MagicalBat + " Shots";
            CrazyBall_Desc_Text.text = "The ball gets double bounces for " + Singleton<Data>.Instance.remoteData.CrazyBall + " Shots";
            NoOfOver_Desc_Text.text = "Can Increase the Game overs to " + Singleton<Data>.Instance.remoteData.NumberOfOver + " Overs";

            OversText.text = Singleton<Data>.Instance.remoteData.NumberOfOver.ToString();
            DiamondsText.text = Singleton<Data>.Instance.remoteData.Starterpack_Diamonds.ToString();
            CoinsText.text = Singleton<Data>.Instance.remoteData.Starterpack_Currency.ToString();
            // With no network, prices come from fields on the Purchaser instance; otherwise they
            // come from Purchaser's static price fields.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                DiamondPack1_Text.text = Singleton<Purchaser>.Instance.price_diamondpack1_Offline;
                DiamondPack2_Text.text = Singleton<Purchaser>.Instance.price_diamondpack2_Offline;
                DiamondPack3_Text.text = Singleton<Purchaser>.Instance.price_diamondpack3_Offline;
                NoAds_Text.text = Singleton<Purchaser>.Instance.price_noAds_Offline;
                CrazyBall_Text.text = Singleton<Purchaser>.Instance.price_crazyball_offline;
                MagicalBat_Text.text = Singleton<Purchaser>.Instance.price_magicalbat_offline;
                Noball_Text.text = Singleton<Purchaser>.Instance.price_noball_offline;
                ArrowSlow_Text.text = Singleton<Purchaser>.Instance.price_arrowSlow_offline;
                StarterPack_Price.text = Singleton<Purchaser>.Instance.price_starterpack_offline;

            }
            else
            {
                DiamondPack1_Text.text = Purchaser.price_diamondpack1;
                DiamondPack2_Text.text = Purchaser.price_diamondpack2;
                DiamondPack3_Text.text = Purchaser.price_diamondpack3;
                NoAds_Text.text = Purchaser.price_noAds;
                CrazyBall_Text.text = Purchaser.price_crazyball;
                MagicalBat_Text.text = Purchaser.price_magicalBat;
                Noball_Text.text = Purchaser.price_noball;
                ArrowSlow_Text.text = Purchaser.price_arrowSlow;
                StarterPack_Price.text = Purchaser.price_starterpack;
            }

          

            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen);
			// Set before base.Show so the popup opens with the current count, and later coin
			// events animate from that number.
			coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
			base.Show ();

		}

		public override void Hide ()
		{
			base.Hide ();
			Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose);
		}

		public void OnHome()
		{
			Singleton<AudioManager> .Instance.PlayClip (ClipType.TabClick);
			Hide ();

		}

		/// <summary>
		/// Every buy handler follows the same order: network check, then Purchaser.IsInitialized,
		/// each failure showing its own toast. The label shown to the player comes from remote
		/// data, and the pack bought is the one handled by the Purchaser method called.
		/// </summary>
		public void Buy80Coins()
		{

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Purchaser>.Instance.IsInitialized())
                {
                    // The press flag is raised only after both checks pass, immediately before the
                    // buy call.
                    Singleton<Purchaser>.Instance.IsButtonPressed = true;
                    Singleton<Purchaser>.Instance.Buy250Coins();
                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }

		
		}

		public void Buy500Coins()
		{

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Purchaser>.Instance.IsInitialized())
                {
                    Singleton<Purchaser>.Instance.IsButtonPressed = true;
                    Singleton<Purchaser>.Instance.Buy750Coins();
                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }

		
		}

		public void Buy1200Coins()
		{

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Purchaser>.Instance.IsInitialized())
                {
                    Singleton<Purchaser>.Instance.IsButtonPressed = true;
                    Singleton<Purchaser>.Instance.Buy1500Coins();
                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }

		
		}

		/// <summary>
		/// Magical bat, crazy ball, arrow slow and the coin packs have no ownership check, so they
		/// can be bought again while a purchase is still active.
		/// </summary>
		public void BuyMagicalBat()
		{

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Purchaser>.Instance.IsInitialized())
                {
                    Singleton<Purchaser>.Instance.IsButtonPressed = true;
                    Singleton<Purchaser>.Instance.BuyMagicalBat();
                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }

		
		}

		public void BuyCrazyBall()
		{

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Purchaser>.Instance.IsInitialized())
                {
                    Singleton<Purchaser>.Instance.IsButtonPressed = true;
                    Singleton<Purchaser>.Instance.BuyCrazyBall();
                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }

		
		}

		/// <summary>
		/// Refused with a toast when the NoBall power count is already above zero; the network
		/// check still runs first.
		/// </summary>
		public void BuyNoball()
		{
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.NoBall) > 0)
                {
                    ToastPlugin.ToastHelper.ShowToast("Item already purchased", false);
                }
                else
                {
                   
                    if (Singleton<Purchaser>.Instance.IsInitialized())
                    {
                        Singleton<Purchaser>.Instance.IsButtonPressed = true;
                        Singleton<Purchaser>.Instance.BuyNoBall();
                    }
                    else
                    {
                        ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                    }
                }
            }
            else
            {
                 ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }
		
		}

		/// <summary>
		/// Refused when the NoAds power count is already above zero, the same guard as BuyNoball.
		/// </summary>
		public void BuyNoAds()
		{
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.NoAds) > 0)
                {
                    ToastPlugin.ToastHelper.ShowToast("Item already purchased", false);
                }
                else
                {
                 
                    if (Singleton<Purchaser>.Instance.IsInitialized())
                    {
                        Singleton<Purchaser>.Instance.IsButtonPressed = true;
                        Singleton<Purchaser>.Instance.BuyNoAds();
                    }
                    else
                    {
                        ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                    }
                }
            }
            else
            {
                 ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }
		
		}

		/// <summary>
		/// Ownership comes from the stored StarterPackPurchased flag being 1, not from session
		/// power counts.
		/// </summary>
		public void BuyStarterPack()
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				if (EncryptedPrefs.GetInt("StarterPackPurchased") == 1)
				{
					ToastPlugin.ToastHelper.ShowToast("Item already purchased", false);
				}
				else
				{

					if (Singleton<Purchaser>.Instance.IsInitialized())
					{
						Singleton<Purchaser>.Instance.IsButtonPressed = true;
						Singleton<Purchaser>.Instance.BuyStarterPack();
					}
					else
					{
						ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
					}
				}
			}
			else
			{
				ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
			}

		}

		public void BuyArrowSlow()
		{

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Purchaser>.Instance.IsInitialized())
                {
                    Singleton<Purchaser>.Instance.IsButtonPressed = true;
                    Singleton<Purchaser>.Instance.BuyArrowSlow();
                }
                else
                {
                    ToastPlugin.ToastHelper.ShowToast("Purchase Failed", false);
                }
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("No Internet Connectivity", false);
            }

		}

        /// <summary>
        /// The rewarded ad is shown only with a network, with the Free_Gems_Store cap allowing
        /// another view and a video available; each failure shows a toast and changes nothing.
        /// </summary>
        public void ViewAd()
		{
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (Singleton<Data>.Instance.sessionData.CanViewAd(CapVariable.Free_Gems_Store))
                {
                    if (Singleton<AdsManager>.Instance.VideoAdAvailablity(RewardedVideoID.Free_Gems_Store))
                    {
                        Singleton<AdsManager>.Instance.ShowRewardedVideoAd(RewardedVideoID.Free_Gems_Store, PopupName.IAPStore);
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

        /// <summary>
        /// Credits the remote Free_Gems_Store_value through AddCoins and raises the cap counter
        /// that ViewAd checks through CanViewAd, so repeated views run into the cap.
        /// </summary>
        public void AddReward()
        {
            ToastPlugin.ToastHelper.ShowToast("You have earned " + Singleton<Data>.Instance.remoteData.Free_Gems_Store_value + " Diamonds", false);
            Singleton<Data>.Instance.sessionData.Free_Gems_Store_Cap_value++;
            Singleton<Data>.Instance.sessionData.AddCoins(Singleton<Data>.Instance.remoteData.Free_Gems_Store_value);
        }

	}

}
