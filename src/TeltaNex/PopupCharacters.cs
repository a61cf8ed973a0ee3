/*
 * Character popup with two tabs, friends and villains, switched by OnSelect. Its coin counter
 * animates to the session coin count whenever the coin event fires while the popup is active. Show
 * always opens on the friends tab.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNex
{
    public class PopupCharacters : Popup
    {
        public Module friendSelection;
        public Module villainSelection;
        public Text coinCount;
        public Button _Friends;
        public Button _Enemies;

        private void OnEnable()
        {
            GameEvents.OnCoinCountChanged += OnCoinCountChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnCoinCountChanged -= OnCoinCountChanged;
        }

        public override void Show()
        {
            base.Show();
            // The text is set first because OnCoinCountChanged parses it as the start value. Here
            // the start and end match, so the number does not move.
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen);
            OnSelect(0);
            OnCoinCountChanged();
        }

        private void OnCoinCountChanged()
        {
            // int.Parse needs coinCount.text to hold a whole number. The count then runs for 0.7
            // seconds from the shown value to the current coin count.
            StartCoroutine(Helper.CountTo(coinCount, int.Parse(coinCount.text), Singleton<Data>.Instance.sessionData.GetCoinCount(), 0.7f)
                );
        }

        public void OnHome()
        {
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
            Hide();
        }

        public override void Hide()
        {
            base.Hide();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose);
        }

        public void OnSelect(int index)
        {
            // Only index 1 picks villains, and any other index picks friends. The button of the
            // open tab is made non-interactable.
            if (index == 1)
            {
                friendSelection.Hide();
                villainSelection.Show();
                _Enemies.interactable = false;
                _Friends.interactable = true;
            }
            else
            {
                friendSelection.Show();
                villainSelection.Hide();
                _Enemies.interactable = true;
                _Friends.interactable = false;
            }
        }
    }
}
