/*
 * Lets the player buy and pick the batsman from the shop roster. Show ends with ToggleCharacters,
 * and so does each buy or select call. ToggleCharacters redraws every entry from SessionData's
 * unlock state and RemoteData's prices, then marks the saved selection. A purchase checks coins
 * against the price, unlocks, pays and counts a Character challenge event. It then selects the new
 * batsman through the same path as a tap.
 */
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// Batsman (friend) roster, laid out as ModuleVillainSelection's. Each entry's children are, in
    /// order: 0 selected highlight, 1 buy button with price text, 2 selected tag, 3 select button,
    /// 4 lock overlay.
    /// </summary>
    public class ModuleFriendSelection : Module
    {
        public GameObject[] friends;
        public AnimationCurve scaleCurve;

        /// <summary>
        /// Shows the refusal when coins fall short of the price.
        /// </summary>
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
            // Plays on every tap, locked or not; ScaleAnimation multiplies the start scale by the
            // curve for 0.2 s and then puts the scale back.
            StartCoroutine(Helper.ScaleAnimation(friends[index].transform, 0.2f, scaleCurve));
            if (Singleton<Data>.Instance.sessionData.IsFriendUnlocked(index))
            {
                // The selected batsman is enabled and takes the crease.
                Singleton<Data>.Instance.sessionData.SetSelectedFriend(index);
                Batsman.Instance.EnableBatsman();
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("Selected batsman is locked");
            }
            ToggleCharacters();
        }

        public void OnBuyCharacter(int index)
        {
            // Buying needs coins at least equal to the price: with 500 coins and a price of 500
            // the purchase goes through and leaves 0.
            if (Singleton<Data>.Instance.sessionData.GetCoinCount() >= Singleton<Data>.Instance.remoteData.GetPrice((Character)index))
            {
                Singleton<AudioManager>.Instance.PlayClip(ClipType.LevelUp);
                Singleton<GameWorldEffects>.Instance.CharacterBuyEffect();
                // Unlocked before it is selected, so OnSelectCharacter selects it straight away.
                Singleton<Data>.Instance.sessionData.UnlockFriend(index);
                // The price is cast to int before it is subtracted.
                Singleton<Data>.Instance.sessionData.SubtractCoins((int)Singleton<Data>.Instance.remoteData.GetPrice((Character)index));
                // One event for each open challenge of the Character kind.
                Singleton<ChallengesHandler>.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Character);
                OnSelectCharacter(index);
            }
            else
            {
                MessagePopup.ShowMessage("You don't have enough diamonds to buy the Character");
            }

            // Runs on both outcomes, so a failed purchase still redraws.
            ToggleCharacters();
        }

        private void ToggleCharacters()
        {
            for (int i = 0; i < friends.Length; i++)
            {
                // Unlocked: lock overlay off, select button usable, buy button hidden, selected
                // tag hidden until the check below.
                if (Singleton<Data>.Instance.sessionData.IsFriendUnlocked(i))
                {
                    friends[i].transform.GetChild(4).GetComponent<UnityEngine.UI.Image>().enabled = false;
                    friends[i].transform.GetChild(3).GetComponent<UnityEngine.UI.Button>().interactable = true;
                    friends[i].transform.GetChild(1).GetComponent<UnityEngine.UI.Button>().interactable = true;
                    friends[i].transform.GetChild(1).gameObject.SetActive(false);

                    friends[i].transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
                    friends[i].transform.GetChild(2).gameObject.SetActive(false);

                    friends[i].GetComponent<UnityEngine.UI.Image>().sprite = RegularSprite;
                }
                else
                {
                    // Locked: overlay on, select button disabled, buy button shown with its price.
                    friends[i].transform.GetChild(4).GetComponent<UnityEngine.UI.Image>().enabled = true;

                    friends[i].transform.GetChild(3).GetComponent<UnityEngine.UI.Button>().interactable = false;
                    friends[i].transform.GetChild(1).GetComponent<UnityEngine.UI.Button>().interactable = true;
                    friends[i].transform.GetChild(1).gameObject.SetActive(true);

                    friends[i].transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
                    friends[i].transform.GetChild(2).gameObject.SetActive(false);

                    friends[i].GetComponent<UnityEngine.UI.Image>().sprite = LockedSprite;
                }

                // The price text is written even where the buy button is hidden.
                friends[i].transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = Singleton<Data>.Instance.remoteData.GetPrice((Character)i).ToString();

                // Highlights are cleared on every entry so that only the selected one is lit after
                // the loop.
                friends[i].transform.GetChild(0).gameObject.SetActive(false);
            }

            int selected = Singleton<Data>.Instance.sessionData.GetSelectedFriend();
            // A saved index outside the roster, such as -1, leaves every entry unmarked instead of
            // throwing.
            if (selected >= 0 && selected < friends.Length)
            {
                friends[selected].transform.GetChild(0).gameObject.SetActive(true);
                // The selected tag shows but cannot be pressed.
                friends[selected].transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
                friends[selected].transform.GetChild(2).gameObject.SetActive(true);
            }
        }
    }
}
