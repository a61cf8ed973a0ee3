/*
 * Shows the villain roster. Each GameObject in villains is a card whose numbered children
 * ToggleCharacters switches between locked and unlocked looks, and it redraws every card from
 * session data after each show, select and buy. Selecting stores the index and enables that
 * villain on Baller. Buying compares the coin count with the remote price, then unlocks, charges
 * and selects. A card's index is also its Villain enum value, so the array must follow that enum's
 * order.
 */
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    public class ModuleVillainSelection : Module
    {
        public GameObject[] villains;
        public AnimationCurve scaleCurve;

        public PopupMessage MessagePopup;

        public Sprite RegularSprite;
        public Sprite LockedSprite;

        public override void Show()
        {
            base.Show();
            ToggleCharacters();
        }

        public void OnSelectCharacter(int index)
        {
            // The scale pop plays on every tap, locked or not. The list is redrawn either way, so
            // the highlight follows the stored selection.
            StartCoroutine(Helper.ScaleAnimation(villains[index].transform, 0.2f, scaleCurve));
            if (Singleton<Data>.Instance.sessionData.IsVillainUnlocked(index))
            {
                Singleton<Data>.Instance.sessionData.SetSelectedVillain(index);
                Baller.Instance.EnableBaller((Villain)index);
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("Selected villian is locked");
            }
            ToggleCharacters();
        }

        public void OnBuyCharacter(int index)
        {
            // The check is coins at least equal to the price: a price of 500 with 500 coins buys
            // and leaves 0. The price is cast to int when it is subtracted.
            if (Singleton<Data>.Instance.sessionData.GetCoinCount() >= Singleton<Data>.Instance.remoteData.GetPrice((Villain)index))
            {
                Singleton<AudioManager>.Instance.PlayClip(ClipType.LevelUp);
                Singleton<GameWorldEffects>.Instance.CharacterBuyEffect();
                // The unlock happens before OnSelectCharacter, which would otherwise reject the
                // villain as locked.
                Singleton<Data>.Instance.sessionData.UnlockVillain(index);
                Singleton<Data>.Instance.sessionData.SubtractCoins((int)Singleton<Data>.Instance.remoteData.GetPrice((Villain)index));
                Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Villian);
                OnSelectCharacter(index);
            }
            else
            {
                MessagePopup.ShowMessage("You don't have enough diamonds to buy the Character");
            }

            ToggleCharacters();
        }

        private void ToggleCharacters()
        {
            // Unlocked cards hide the lock image on child 4, enable child 3, hide child 1 and use
            // RegularSprite. Locked cards show the lock, disable child 3, show child 1 with its
            // price text and use LockedSprite. Child 2 and the child 0 highlight start hidden on
            // every card.
            for (int i = 0; i < villains.Length; i++)
            {
                if (Singleton<Data>.Instance.sessionData.IsVillainUnlocked(i))
                {
                    villains[i].transform.GetChild(4).GetComponent<UnityEngine.UI.Image>().enabled = false;
                    villains[i].transform.GetChild(3).GetComponent<UnityEngine.UI.Button>().interactable = true;
                    villains[i].transform.GetChild(1).GetComponent<UnityEngine.UI.Button>().interactable = true;
                    villains[i].transform.GetChild(1).gameObject.SetActive(false);

                    villains[i].transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
                    villains[i].transform.GetChild(2).gameObject.SetActive(false);

                    villains[i].GetComponent<UnityEngine.UI.Image>().sprite = RegularSprite;

                }
                else
                {
                    villains[i].transform.GetChild(4).GetComponent<UnityEngine.UI.Image>().enabled = true;

                    villains[i].transform.GetChild(3).GetComponent<UnityEngine.UI.Button>().interactable = false;
                    villains[i].transform.GetChild(1).GetComponent<UnityEngine.UI.Button>().interactable = true;
                    villains[i].transform.GetChild(1).gameObject.SetActive(true);

                    villains[i].transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
                    villains[i].transform.GetChild(2).gameObject.SetActive(false);

                    villains[i].GetComponent<UnityEngine.UI.Image>().sprite = LockedSprite;
                }

                villains[i].transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = Singleton<Data>.Instance.remoteData.GetPrice((Villain)i).ToString();

                villains[i].transform.GetChild(0).gameObject.SetActive(false);
            }

            // Only the stored selection then gets its child 0 highlight and a shown, non-clickable
            // child 2. The stored index must be within villains.
            villains[Singleton<Data>.Instance.sessionData.GetSelectedVillain()].transform.GetChild(0).gameObject.SetActive(true);
            villains[Singleton<Data>.Instance.sessionData.GetSelectedVillain()].transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
            villains[Singleton<Data>.Instance.sessionData.GetSelectedVillain()].transform.GetChild(2).gameObject.SetActive(true);
        }
    }

}
