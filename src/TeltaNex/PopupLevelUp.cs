/*
 * Level-up popup. On Show it fills in the new level, the strength and currency bonus and the coin
 * count, plays the level-up world effect, and schedules what follows. After two seconds it opens
 * the shop and hides itself. The game state changes to None at once or to Ready after three
 * seconds, depending on two stored flags.
 */
using UnityEngine;
using UISystem;
using UnityEngine.UI;
using UnityEngine.Purchasing;
namespace TeltaNex
{
    public class PopupLevelUp : Popup
    {

        public Text level;
        public Text strength;
        public Text currency;
        public Text coinCount;

        public override void Show()
        {
            base.Show();

            level.text = Singleton<Data>.Instance.sessionData.GetPlayerLevel().ToString();
            // The bonus shown is the increment times 10, so an increment of 2 displays "+ 20
            // strength".
            strength.text = "+ " + (Singleton<Data>.Instance.sessionData.GetLevelIncrementPerc() * 10).ToString() + " strength";
            currency.text = "+ " + (Singleton<Data>.Instance.sessionData.GetLevelIncrementPerc() * 10).ToString() + " currency";

            //Show popups accordingly
            if (EncryptedPrefs.GetInt("IsBatShopShown") == 0 || EncryptedPrefs.GetInt("IsUpgradeShown") == 0)
            {
                // The state becomes None right away while either the bat shop flag or the upgrade
                // flag is still 0. Otherwise it becomes Ready after three seconds, which is later
                // than the shop opens at two.
                Helper.Execute(this, delegate
                {
                    Singleton<Data>.Instance.sessionData.ChangeState(GameState.None);
                }, 0f);
            }
            else
            {
                Helper.Execute(this, delegate
                {
                    Singleton<Data>.Instance.sessionData.ChangeState(GameState.Ready);
                }, 3f);
            }
     
            Helper.Execute(this, delegate
            {
                Singleton<ViewController>.Instance.ShowPopup(PopupName.Shop);
            }, 2f);
            Helper.Execute(this, delegate
            {
                Hide();
            }, 2f);
            
            Singleton<GameWorldEffects>.Instance.LevelUp();

            OnCoinCountChanged();
        }

        private void OnCoinCountChanged()
        {
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
        }

    } // class PopupLevelUp
} // namespace TeltaNex
