/*
 * Drives the Power upgrade panel through ModuleUpgrade calls and reads its texts back with Panel.
 * It checks the level, cost and cash after each purchase, and that the upgrade stops at level 75.
 */
using TeltaNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UpgradeTests
    {
        /// <summary>
        /// Joins the title, the trimmed description and the cost with " | ", turning the cost's
        /// line break into a space so the result matches on one line.
        /// </summary>
        static string Panel(UpgradeUI u) => u.titleText.text + " | " + u.descriptionText.text.Trim() + " | " + u.upgradeCostText.text.Replace("\n", " ");

        [Fact]
        public void APowerUpgradeRaisesTheLevelForItsCostWhileTheCashLasts()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            SessionData s = game.Session;
            // The panel is picked from upgradeUI using the Upgrade enum's value as its index.
            UpgradeUI power = Object.FindObjectOfType<ModuleUpgrade>().upgradeUI[(int)Upgrade.Power];

            Play.Run(game, "call ModuleUpgrade OnSelectUpgrade power");
            Assert.True(power.holder.activeInHierarchy);
            Assert.Equal("Power [1] | Hits the ball higher by 10% | upgrade ₹200", Panel(power));
            Assert.Contains("error: the button for ModuleUpgrade.OnApplyUpgrade is hidden or not interactable",
                Play.Run(game, "call ModuleUpgrade OnApplyUpgrade power")); // 100 is not 200
            // Left alone for 3.1 s, the panel closes.
            Play.Run(game, "wait 3.1");
            Assert.False(power.holder.activeInHierarchy);

            s.SetTotalCash(500);
            // Each shown cost is 1.2 times the one before: 200, 240, 288. Cash goes 500 → 300 →
            // 60, and 60 cannot pay 288, so the button becomes non-interactable.
            Play.Run(game, "call ModuleUpgrade OnSelectUpgrade power", "call ModuleUpgrade OnApplyUpgrade power");
            Assert.Equal(2, s.GetUpgradeLevel(Upgrade.Power));
            Assert.Equal(300, s.GetTotalCash());
            Assert.Equal("Power [2] | Hits the ball higher by 20% | upgrade ₹240", Panel(power));
            Play.Run(game, "call ModuleUpgrade OnApplyUpgrade power");
            Assert.Equal(60, s.GetTotalCash());
            Assert.Equal("Power [3] | Hits the ball higher by 30% | upgrade ₹288", Panel(power));
            Assert.False(power.button.GetComponent<Button>().interactable);
            game.Stop();
        }

        [Fact]
        public void PowerStopsAt75()
        {
            Example.Game game = Play.Ready(Play.AllGuides);
            SessionData s = game.Session;
            s.SetTotalCash(1000000000);
            s.SetUpgradeLevel(Upgrade.Power, 75);
            // At level 75 applying only shows a toast and changes neither the level nor the cash,
            // even with a billion in cash.
            string shown = Play.Run(game, "call ModuleUpgrade OnSelectUpgrade power", "call ModuleUpgrade OnApplyUpgrade power");
            Assert.Contains("Toast: Congratulations. You have reached the Maximum level of Upgrade.", shown);
            Assert.Equal(75, s.GetUpgradeLevel(Upgrade.Power));
            Assert.Equal(1000000000, s.GetTotalCash());
            game.Stop();
        }
    }
}
