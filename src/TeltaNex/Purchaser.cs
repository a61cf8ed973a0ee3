/*
 * Sells the game's nine products through Unity IAP and grants them into the player's session data.
 * Awake copies the scene's fallback prices into the static price fields other code reads. Start
 * registers each product id and hands this object to UnityPurchasing.Initialize, whose
 * OnInitialized stores the controller and overwrites those prices with the store's. The Buy
 * methods all go through BuyProductID, which needs that controller, and the store answers later
 * through ProcessPurchase or OnPurchaseFailed. IsButtonPressed is shared between the store popup
 * and these callbacks: BuyProductID's failure path, OnPurchaseFailed and every recognized purchase
 * clear it, and only ProcessPurchase reads it.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace TeltaNex
{
    /// <summary>
    /// The game's store listener over Unity IAP. The prices start as the offline fallbacks set in
    /// the scene and take the store's localized strings once it has initialized. A completed
    /// purchase grants its product, raises GameEvents.IAPPurchased and toasts; a failed one toasts
    /// the reason.
    /// </summary>
    public class Purchaser : Singleton<Purchaser>, IStoreListener
    {
        // Store product ids.
        static string kDiamondPack1 = "diamond_pack_1";
        static string kDiamondPack2 = "diamond_pack_2";
        static string kDiamondPack3 = "diamond_pack_3";
        static string kMagicalBat = "magical_bat";
        static string kCrazyBall = "crazy_ball";
        static string kArrowSlow = "arrow_slow";
        static string kNoBall = "no_ball";
        static string kNoAds = "no_ads";
        static string kStarterPack = "starter_pack";

        [Header("Prices shown while the store is unreachable")]
        public string price_diamondpack1_Offline;
        public string price_diamondpack2_Offline;
        public string price_diamondpack3_Offline;
        public string price_noAds_Offline;
        public string price_crazyball_offline;
        public string price_magicalbat_offline;
        public string price_noball_offline;
        public string price_arrowSlow_offline;
        public string price_starterpack_offline;

        // The store's localized prices, the offline fallbacks until it has initialized.
        public static string price_diamondpack1;
        public static string price_diamondpack2;
        public static string price_diamondpack3;
        public static string price_noAds;
        public static string price_crazyball;
        public static string price_magicalBat;
        public static string price_noball;
        public static string price_arrowSlow;
        public static string price_starterpack;

        /// <summary>
        /// Set by the store popup just before a Buy call, so a purchase the store delivers on its
        /// own (a restored or deferred one) grants without a toast.
        /// </summary>
        public bool IsButtonPressed;

        /// <summary>
        /// Both stay null until OnInitialized runs; BuyProductID and StorePrice read
        /// storeController, so they may only run after that.
        /// </summary>
        IStoreController storeController;
        IExtensionProvider storeExtensionProvider;

        public override void Awake()
        {
            base.Awake();

            // The price fields are static, so they are shared with whatever reads them, and each
            // Awake resets them to the fallbacks until OnInitialized replaces them again.
            price_diamondpack1 = price_diamondpack1_Offline;
            price_diamondpack2 = price_diamondpack2_Offline;
            price_diamondpack3 = price_diamondpack3_Offline;
            price_noAds = price_noAds_Offline;
            price_crazyball = price_crazyball_offline;
            price_magicalBat = price_magicalbat_offline;
            price_noball = price_noball_offline;
            price_arrowSlow = price_arrowSlow_offline;
            price_starterpack = price_starterpack_offline;
        }

        void Start()
        {
            // StandardPurchasingModule selects the store of the platform the game runs on.
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Consumables can be bought again and again, and each delivery grants once more.
            builder.AddProduct(kDiamondPack1, ProductType.Consumable);
            builder.AddProduct(kDiamondPack2, ProductType.Consumable);
            builder.AddProduct(kDiamondPack3, ProductType.Consumable);
            builder.AddProduct(kMagicalBat, ProductType.Consumable);
            builder.AddProduct(kCrazyBall, ProductType.Consumable);
            builder.AddProduct(kArrowSlow, ProductType.Consumable);
            // Non-consumables are owned once, and the store can deliver them again on a restore,
            // which is why the starter pack keeps its own flag in ProcessPurchase.
            builder.AddProduct(kNoBall, ProductType.NonConsumable);
            builder.AddProduct(kNoAds, ProductType.NonConsumable);
            builder.AddProduct(kStarterPack, ProductType.NonConsumable);

            // Initialization is asynchronous: it ends in OnInitialized or OnInitializeFailed, and
            // until then IsInitialized is false and the prices stay at their fallbacks.
            UnityPurchasing.Initialize(this, builder);
        }

        public bool IsInitialized()
        {
            // True only after OnInitialized, since OnInitializeFailed sets neither field.
            return storeController != null && storeExtensionProvider != null;
        }

        /// <summary>
        /// The diamond count granted is RemoteData.DiamondPack1, read when the purchase is
        /// processed, not a number fixed in this method.
        /// </summary>
        public void Buy250Coins()
        {
            BuyProductID(kDiamondPack1);
        }

        public void Buy750Coins()
        {
            BuyProductID(kDiamondPack2);
        }

        public void Buy1500Coins()
        {
            BuyProductID(kDiamondPack3);
        }

        public void BuyMagicalBat()
        {
            BuyProductID(kMagicalBat);
        }

        public void BuyCrazyBall()
        {
            BuyProductID(kCrazyBall);
        }

        public void BuyArrowSlow()
        {
            BuyProductID(kArrowSlow);
        }

        public void BuyNoBall()
        {
            BuyProductID(kNoBall);
        }

        public void BuyNoAds()
        {
            BuyProductID(kNoAds);
        }

        public void BuyStarterPack()
        {
            BuyProductID(kStarterPack);
        }

        void BuyProductID(string productId)
        {
            // WithID gives null for an id that was not registered in Start.
            Product product = storeController.products.WithID(productId);
            // availableToPurchase is false when the store did not return the product at
            // initialization.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log("Purchasing product: " + product.definition.id);
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed, so
                // IsButtonPressed stays set until then.
                storeController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                ToastPlugin.ToastHelper.ShowToast("Product not available", false);
                // Cleared so that a later delivery the store starts by itself does not show the
                // success toast.
                IsButtonPressed = false;
            }
        }

        //
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            storeController = controller;
            storeExtensionProvider = extensions;

            // StorePrice falls back per product, so a product the store lacks keeps its scene
            // price while the others switch to localized strings.
            price_diamondpack1 = StorePrice(kDiamondPack1, price_diamondpack1_Offline);
            price_diamondpack2 = StorePrice(kDiamondPack2, price_diamondpack2_Offline);
            price_diamondpack3 = StorePrice(kDiamondPack3, price_diamondpack3_Offline);
            price_noAds = StorePrice(kNoAds, price_noAds_Offline);
            price_crazyball = StorePrice(kCrazyBall, price_crazyball_offline);
            price_magicalBat = StorePrice(kMagicalBat, price_magicalbat_offline);
            price_noball = StorePrice(kNoBall, price_noball_offline);
            price_arrowSlow = StorePrice(kArrowSlow, price_arrowSlow_offline);
            price_starterpack = StorePrice(kStarterPack, price_starterpack_offline);
        }

        /// <summary>
        /// The store's localized price of a product, or the fallback when the store has none.
        /// </summary>
        string StorePrice(string productId, string fallback)
        {
            Product product = storeController.products.WithID(productId);
            // A product that is missing, or whose localizedPriceString is empty, keeps the scene's
            // fallback instead of showing an empty label.
            if (product == null || string.IsNullOrEmpty(product.metadata.localizedPriceString))
                return fallback;
            return product.metadata.localizedPriceString;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Only logs: storeController stays null, IsInitialized stays false and every price
            // keeps its fallback.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // The id is compared ordinally with the registered ids, so it must match exactly, case
            // included.
            string productId = args.purchasedProduct.definition.id;
            SessionData sessionData = Singleton<Data>.Instance.sessionData;
            // Grant amounts are read from RemoteData at the moment of delivery, so a change of
            // remote values affects later purchases only.
            RemoteData remoteData = Singleton<Data>.Instance.remoteData;

            if (String.Equals(productId, kDiamondPack1, StringComparison.Ordinal))
            {
                sessionData.AddCoins(remoteData.DiamondPack1);
            }
            else if (String.Equals(productId, kDiamondPack2, StringComparison.Ordinal))
            {
                sessionData.AddCoins(remoteData.DiamondPack2);
            }
            else if (String.Equals(productId, kDiamondPack3, StringComparison.Ordinal))
            {
                sessionData.AddCoins(remoteData.DiamondPack3);
            }
            else if (String.Equals(productId, kMagicalBat, StringComparison.Ordinal))
            {
                // Adds to the count already held: with 2 magical bats held and
                // RemoteData.MagicalBat at 3, the count becomes 5.
                sessionData.SetSpecialPower(SpecialPowerType.MagicalBat, sessionData.GetSpecialPower(SpecialPowerType.MagicalBat) + remoteData.MagicalBat);
            }
            else if (String.Equals(productId, kCrazyBall, StringComparison.Ordinal))
            {
                sessionData.SetSpecialPower(SpecialPowerType.CrazyBall, sessionData.GetSpecialPower(SpecialPowerType.CrazyBall) + remoteData.CrazyBall);
            }
            else if (String.Equals(productId, kArrowSlow, StringComparison.Ordinal))
            {
                // The arrow_slow product grants the ZoneSlow power and takes its amount from
                // RemoteData.ZoneSlow.
                sessionData.SetSpecialPower(SpecialPowerType.ZoneSlow, sessionData.GetSpecialPower(SpecialPowerType.ZoneSlow) + remoteData.ZoneSlow);
            }
            else if (String.Equals(productId, kNoBall, StringComparison.Ordinal))
            {
                // NoBall is stored as 1 however often it is delivered, so a restore leaves that
                // value as it was, while SetOver is called again.
                sessionData.SetOver(remoteData.NumberOfOver);
                sessionData.SetSpecialPower(SpecialPowerType.NoBall, 1);
            }
            else if (String.Equals(productId, kNoAds, StringComparison.Ordinal))
            {
                // Stored as 1 like NoBall, and the banner already showing is hidden at once.
                sessionData.SetSpecialPower(SpecialPowerType.NoAds, 1);
                Singleton<IronSourceManager>.Instance.HideBanner();
            }
            else if (String.Equals(productId, kStarterPack, StringComparison.Ordinal))
            {
                // A non-consumable the store delivers again (a restore) must not pay twice.
                if (EncryptedPrefs.GetInt("StarterPackPurchased") != 1)
                {
                    // Traced: on the first delivery the flag is not 1, so cash, diamonds and overs
                    // are granted and the flag is set to 1; a second delivery skips the grant but
                    // still raises IAPPurchased below and may toast.
                    sessionData.AddTotalCash(remoteData.Starterpack_Currency);
                    sessionData.AddCoins(remoteData.Starterpack_Diamonds);
                    sessionData.SetOver(remoteData.NumberOfOver);
                    EncryptedPrefs.SetInt("StarterPackPurchased", 1);
                }
            }
            else
            {
                Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + productId);
                // An unknown id is still completed, so the store treats it as done, but no event
                // is raised, no toast is shown and IsButtonPressed is left as it was.
                return PurchaseProcessingResult.Complete;
            }

            Debug.Log("ProcessPurchase: PASS. Product: " + productId);
            // Raised for every recognized product, including a starter pack delivery that granted
            // nothing.
            GameEvents.IAPPurchased();
            if (IsButtonPressed)
            {
                ToastPlugin.ToastHelper.ShowToast("Purchase Successful", false);
            }
            IsButtonPressed = false;
            // Complete tells the store the product has been granted, so it is not delivered again
            // as pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Toasts on every failure, whether or not a button started it, for example "Purchase
            // Failed: UserCancelled" when the player closes the store dialog.
            Debug.Log("OnPurchaseFailed: Product: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
            ToastPlugin.ToastHelper.ShowToast("Purchase Failed: " + failureReason, false);
            IsButtonPressed = false;
        }
    }
}
