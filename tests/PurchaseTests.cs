/*
 * Checks the in-app store: prices and pack texts online and offline, declined and offline
 * purchases that grant nothing, and paid purchases that grant every product once.
 * StandardPurchasingModule.PayForTests switches between declined and approved payments. It is
 * switched back in finally, so later tests see declines again.
 */
using TeltaNex;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class PurchaseTests
    {
        /// <summary>
        /// Nine products, one per store button; the event count of 9 below matches this length.
        /// </summary>
        static readonly string[] Buys = { "Buy80Coins", "Buy500Coins", "Buy1200Coins", "BuyMagicalBat", "BuyCrazyBall", "BuyArrowSlow", "BuyNoball", "BuyNoAds", "BuyStarterPack" };

        [Fact]
        public void StoreShowsPacksAndPricesAndAnUnpaidBuyGrantsNothing()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            string shown = Play.Run(game, "call ViewController ShowPopup IAPStore", "screen");
            foreach (string text in new[] { "DiamondPack1_Desc 250", "DiamondPack3_Desc 1500", "Get 20 Diamonds", "Can Increase the Game overs to 5 Overs",
                "CoinsText 5000", "DiamondsText 500", "DiamondPack1 $0.99", "DiamondPack2 $2.99", "DiamondPack3 $4.99", "NoAds $2.49", "StarterPack_Price $3.99" })
                Assert.Contains(text, shown);
            // Offline the scene's fallback prices show.
            Assert.Contains("DiamondPack1 ₹ 80", Play.Run(game, "network off", "call ViewController ShowPopup IAPStore", "screen", "network on"));

            // Payments are declined by default, so each button ends with the failure toast.
            foreach (string buy in Buys)
                Assert.Contains("Toast: Purchase Failed: PaymentDeclined", Play.Run(game, "call PopupIAPShop " + buy));
            // Offline, the purchase stops before payment with a connectivity toast.
            Assert.Contains("Toast: No Internet Connectivity", Play.Run(game, "network off", "call PopupIAPShop BuyNoball", "network on"));
            Assert.Equal(0, s.GetCoinCount());
            // Cash stays at its starting 100, and the 12 balls are two overs at six balls each.
            Assert.Equal(100, s.GetTotalCash());
            foreach (SpecialPowerType p in new[] { SpecialPowerType.MagicalBat, SpecialPowerType.CrazyBall, SpecialPowerType.ZoneSlow, SpecialPowerType.NoBall, SpecialPowerType.NoAds })
                Assert.Equal(0, s.GetSpecialPower(p));
            Assert.Equal(12, s.GetTotalBallCount());
            Assert.Equal(0, EncryptedPrefs.GetInt("StarterPackPurchased"));
            game.Stop();
        }

        [Fact]
        public void PaidPurchasesGrantEachProductAndRaiseIAPPurchased()
        {
            Example.Game game = Play.MainScene();
            SessionData s = game.Session;
            StandardPurchasingModule.PayForTests(true);
            try
            {
                Play.Run(game, "key R", "wait 3"); // the main scene loaded again first
                int raised = 0;
                // Counts raises of GameEvents.OnIAPpurchased across every purchase below.
                GameEvents.OnIAPpurchased += () => raised++;
                Singleton<AdsManager>.Instance.ShowBannerAd(BannerID.Ingame);
                Play.Run(game, "call ViewController ShowPopup IAPStore", "wait 0.1");
                // The banner shown before the store opened is still visible there; this is checked
                // before NoAds is bought.
                Assert.True(IronSource.Agent.BannerVisible);

                foreach (string buy in Buys)
                    Assert.Contains("Toast: Purchase Successful", Play.Run(game, "call PopupIAPShop " + buy));
                // One raise for each of the nine products.
                Assert.Equal(9, raised);
                // The diamond grants from the four products that give them add up to 3000.
                Assert.Equal(250 + 750 + 1500 + 500, s.GetCoinCount());
                // The coins grant adds the 5000 that the store text shows.
                Assert.Equal(100 + 5000, s.GetTotalCash());
                Assert.Equal(10, s.GetSpecialPower(SpecialPowerType.MagicalBat));
                Assert.Equal(10, s.GetSpecialPower(SpecialPowerType.CrazyBall));
                Assert.Equal(10, s.GetSpecialPower(SpecialPowerType.ZoneSlow));
                Assert.Equal("10", UnityEngine.Object.FindObjectOfType<ModuleIAPCounters>().txt_MagicalBat.text);
                Assert.Equal(1, s.GetSpecialPower(SpecialPowerType.NoBall));
                Assert.Equal(5, s.GetCurrentOver());
                // Five overs at six balls each make 30.
                Assert.Equal(30, s.GetTotalBallCount());
                Assert.Equal(1, EncryptedPrefs.GetInt("StarterPackPurchased"));

                // NoAds hides the banner and keeps it hidden.
                Assert.Equal(1, s.GetSpecialPower(SpecialPowerType.NoAds));
                Singleton<AdsManager>.Instance.ShowBannerAd(BannerID.Ingame);
                // Asking for the banner after NoAds leaves it hidden.
                Assert.False(IronSource.Agent.BannerVisible);

                // Products kept for good refuse a second purchase with a toast and raise no event,
                // so the count stays at 9.
                foreach (string buy in new[] { "BuyNoball", "BuyNoAds", "BuyStarterPack" })
                    Assert.Contains("Toast: Item already purchased", Play.Run(game, "call PopupIAPShop " + buy));
                Assert.Equal(9, raised);
            }
            finally
            {
                StandardPurchasingModule.PayForTests(false);
                game.Stop();
            }
        }
    }
}
