/*
 * Checks the shop and the characters roster. A chosen bat and ball reach the batsman, the preview
 * and the ball material, and are kept after a restart. Diamonds buy a batsman and a bowler, who
 * then appear on the pitch. Locked or unaffordable characters are refused with nothing changed.
 * Active reads which roster object is showing, and that is how each test sees who is on the pitch.
 */
using System.Linq;
using TeltaNex;
using UISystem;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Index of the first active object, or -1 when none is active.
        /// </summary>
        static int Active(UnityEngine.Component[] roster) => System.Array.FindIndex(roster, c => c.gameObject.activeSelf);

        [Fact]
        public void BatAndBallChosenInTheShopAreUsedAndKeptAfterARestart()
        {
            Example.Game game = Play.MainScene();
            string shown = Play.Run(game, "call ViewController ShowPopup Shop", "call ModuleBatSelection OnSelectBat 2", "screen");
            Assert.Contains("bat 2 selected", shown);
            Assert.Equal(2, BallScript.Instance.BallEffectsHandler.BetterHitIndex); // the chosen bat's trail
            // OnSelect 1 switches to the ball tab, so the later bat press lands on a hidden tab
            // and is refused.
            shown = Play.Run(game, "call PopupShop OnSelect 1", "call ModuleBallSelection OnSelectBall 1", "call ModuleBatSelection OnSelectBat 3", "screen");
            Assert.Contains("ball 1 selected", shown);
            Assert.DoesNotContain("bat 2 selected", shown); // the hidden tab shows nothing and takes no press
            Assert.Contains("error: the button for ModuleBatSelection.OnSelectBat is hidden or not interactable", shown);
            // Both the batsman and the shop's preview still hold the second bat from the earlier
            // press.
            Assert.StartsWith("Bat2", UnityEngine.Object.FindObjectOfType<BatsmanControlling>().currentBat.name);
            Assert.StartsWith("Bat2", UnityEngine.Object.FindObjectOfType<BatChangeRenderImage>().currentBat.name);
            // Ball 1 sets the ball material's texture to the matching entry of Balltexture.
            Assert.Same(Baller.Instance.Balltexture[1], Baller.Instance.BallMaterial.mainTexture);

            game = Play.Restart(game);
            Assert.Equal(2, game.Session.GetSelectedBat());
            Assert.Equal(1, game.Session.GetSelectedBall());
            Assert.StartsWith("Bat2", UnityEngine.Object.FindObjectOfType<BatsmanControlling>().currentBat.name);
            Assert.Same(Baller.Instance.Balltexture[1], Baller.Instance.BallMaterial.mainTexture);
            // Reopening the shop shows the saved bat as selected.
            Assert.Contains("bat 2 selected", Play.Run(game, "call ViewController ShowPopup Shop", "screen"));
            game.Stop();
        }

        [Fact]
        public void DiamondsBuyABatsmanAndABowlerWhoTakeThePitchAndStayBought()
        {
            Example.Game game = Play.MainScene();
            // Watching the store ad grants 20 diamonds.
            Play.Run(game, "call ViewController ShowPopup IAPStore", "call PopupIAPShop ViewAd", "call PopupIAPShop OnHome");
            Assert.Equal(20, game.Session.GetCoinCount());
            game.Session.AddCoins(80); // exactly Aavishkar's 100

            // Buying batsman 1 spends all 100 diamonds, selects him and shows his object on the
            // pitch.
            Play.Run(game, "call ViewController ShowPopup Characters", "call ModuleFriendSelection OnBuyCharacter 1");
            Assert.Equal(0, game.Session.GetCoinCount());
            Assert.Equal(1, game.Session.GetSelectedFriend());
            Assert.Equal(1, Active(Batsman.Instance.BatsmanObject));

            game.Session.AddCoins(50); // exactly Ballu's 50
            // Tab 1 of Characters holds the bowlers.
            Play.Run(game, "call PopupCharacters OnSelect 1", "call ModuleVillainSelection OnBuyCharacter 1");
            Assert.Equal(0, game.Session.GetCoinCount());
            Assert.Equal(1, game.Session.GetSelectedVillain());
            Assert.Equal(1, Active(Baller.Instance.Ballers));

            // Owned characters are selected again for free.
            Play.Run(game, "call PopupCharacters OnSelect 0", "call ModuleFriendSelection OnSelectCharacter 0");
            Assert.Equal(0, Active(Batsman.Instance.BatsmanObject));

            // Unlocks and selections are saved: the free reselection of batsman 0 and the bought
            // bowler 1 both come back.
            game = Play.Restart(game);
            Assert.True(game.Session.IsFriendUnlocked(1) && game.Session.IsVillainUnlocked(1));
            Assert.Equal(0, Active(Batsman.Instance.BatsmanObject));
            Assert.Equal(1, Active(Baller.Instance.Ballers));
            string shown = Play.Run(game, "call ViewController ShowPopup Characters", "call ModuleFriendSelection OnSelectCharacter 1", "screen");
            Assert.Contains("Aavishkar selected", shown);
            Assert.Equal(1, Active(Batsman.Instance.BatsmanObject));

            // A saved bowler that this version has no object for yet falls back to the first.
            EncryptedPrefs.SetInt("VillainSelected", Baller.Instance.Ballers.Length);
            game = Play.Restart(game);
            // The out-of-range index shows bowler 0 rather than no bowler.
            Assert.Equal(0, Active(Baller.Instance.Ballers));
            game.Stop();
        }

        [Fact]
        public void LockedAndUnaffordableCharactersAreRefusedInBothRosters()
        {
            Example.Game game = Play.MainScene();
            // 99 is one short of the 100 that batsman 1 costs.
            game.Session.AddCoins(99);
            // Selecting an unbought batsman only shows a toast, while buying without enough
            // diamonds opens a message popup.
            string shown = Play.Run(game, "call ViewController ShowPopup Characters", "call ModuleFriendSelection OnSelectCharacter 2",
                "call ModuleFriendSelection OnBuyCharacter 1", "screen");
            Assert.Contains("Toast: Selected batsman is locked", shown);
            Assert.Contains("popup Message: You don't have enough diamonds to buy the Character", shown);
            Assert.False(game.Session.IsFriendUnlocked(1));
            Assert.Equal(0, game.Session.GetSelectedFriend());
            Assert.Equal(0, Active(Batsman.Instance.BatsmanObject));

            // The message popup is closed before switching to the bowlers tab.
            shown = Play.Run(game, "call PopupMessage Hide", "call PopupCharacters OnSelect 1", "call ModuleVillainSelection OnSelectCharacter 3",
                "call ModuleVillainSelection OnBuyCharacter 5", "screen");
            Assert.Contains("Toast: Selected villian is locked", shown);
            Assert.Contains("popup Message: You don't have enough diamonds", shown);
            Assert.False(game.Session.IsVillainUnlocked(5));
            Assert.Equal(0, Active(Baller.Instance.Ballers));
            // No refused action spent diamonds.
            Assert.Equal(99, game.Session.GetCoinCount());
            game.Stop();
        }
    }
}
