/*
 * Shop popup with a bat tab and a ball tab, each a module, plus a coin count that is animated on
 * coin change events while the popup is enabled. Show always opens the bat tab. Hiding is refused
 * while a tutorial is active; otherwise it moves the game state to Ready if it is not there
 * already.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using TeltaNex;

namespace TeltaNex
{
    public class PopupShop : Popup
    {
        public Module batSelection;
        public Module ballSelection;
        public Text coinCount;
        public Button _Bat;
        public Button _Ball;
        

        private void OnEnable()
        {
            GameEvents.OnCoinCountChanged += OnCoinCountChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnCoinCountChanged -= OnCoinCountChanged;
        }

        public void OnCoinCountChanged()
        {
            // Counts from the number parsed out of the label, so the label must hold a plain
            // integer; Show writes it fresh each time.
            StartCoroutine(Helper.CountTo(coinCount, int.Parse(coinCount.text), Singleton<Data>.Instance.sessionData.GetCoinCount(), 0.7f, null, null));
        }

        public override void Show()
        {
            base.Show();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen, false);
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
            OnSelect(0);
        }

        public override void Hide()
        {
            // While a tutorial is active, this call does nothing at all: no close sound and no
            // state change.
            if(!Singleton<TutorialsHandler>.Instance.isTutorialActive)
            {
                base.Hide();
                Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose, false);

                if (Singleton<Data>.Instance.sessionData.CurrentState() != GameState.Ready)
                {
                    Singleton<Data>.Instance.sessionData.ChangeState(GameState.Ready);
                }
            }            
           
        }

        public void OnHome()
        {
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick, false);
            Hide();
        }

        public void OnSelect(int index)
        {
            // Index 1 opens the ball tab, and every other index opens the bat tab. The open tab's
            // button is made non-interactable, so only the other tab's button can be pressed.
            if (index == 1)
            {
                batSelection.Hide();
                ballSelection.Show();

                _Bat.interactable = true;
                _Ball.interactable = false;
            }
            else
            {
                batSelection.Show();
                ballSelection.Hide();

                _Bat.interactable = false;
                _Ball.interactable = true;
            }
        }



    } // class PopupShop
} // namespace TeltaNex
