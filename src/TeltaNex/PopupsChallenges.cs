/*
 * Challenges popup that rebuilds its list on every Show. ClearList destroys the previous main item
 * and all challenge items, then PopulateChallenegesList creates fresh ones from prefabs inside the
 * container. A main challenge item is added only while the ball unlock index is below 17, followed
 * by one item per current challenge. The coin label is animated toward the session count when the
 * popup is shown and on coin change events while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using TeltaNex;
using System.Collections.Generic;

namespace TeltaNex
{
    public class PopupsChallenges : Popup
    {
        public Text coinCount;
        public Transform ChallenegesContainer;
        /// <summary>
        /// Created anew in Start; holds the items made by the last PopulateChallenegesList call.
        /// </summary>
        public List<ChallenegeItem> Items;
        public MainChallenegeItem CurrentMainChallenegeItem;
        public ChallengeData allchallengeData;

        [Header("ChallengeItem Prefab")]
        public ChallenegeItem challenegeItem;
        public MainChallenegeItem mainChallenegeItem;

        private void OnEnable()
        {
            GameEvents.OnCoinCountChanged += OnCoinCountChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnCoinCountChanged -= OnCoinCountChanged;
        }

        private void Start()
        {
            Items = new List<ChallenegeItem>();
        }

        public override void Show()
        {
            base.Show();
            coinCount.text = Singleton<Data>.Instance.sessionData.GetCoinCount().ToString();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen, false);
            PopulateChallenegesList();
            OnCoinCountChanged();
        }

        public override void Hide()
        {
            base.Hide();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose, false);
        }


        public void OnHome()
        {
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick, false);
            Hide();
        }       

        void OnCoinCountChanged()
        {
            StartCoroutine(Helper.CountTo(coinCount, int.Parse(coinCount.text), Singleton<Data>.Instance.sessionData.GetCoinCount(), 0.7f, null, null));
        }

        public void PopulateChallenegesList()
        {
            ClearList();

            // The unlock index is read from the ChallengesHandler singleton's data, while the main
            // challenge itself comes from this popup's allchallengeData field.
            if(Singleton<ChallengesHandler>.Instance.allchallengeData.challenegeData.BallUnlockIndex < 17)
            {
                CurrentMainChallenegeItem = Instantiate(mainChallenegeItem, ChallenegesContainer);
                CurrentMainChallenegeItem.SetItem(allchallengeData.challenegeData.Mainchallenege);
            }
            else
            {
                // The reference is set to null so that the next ClearList has nothing to destroy.
                if (CurrentMainChallenegeItem != null)
                {
                    Destroy(CurrentMainChallenegeItem.gameObject);
                }
                CurrentMainChallenegeItem = null;
            }

            foreach (Challenge c in allchallengeData.challenegeData.currentChallenges)
            {
                ChallenegeItem item = Instantiate(challenegeItem, ChallenegesContainer);
                item.setItem(c, false);
                Items.Add(item);
            }
        }

        private void ClearList()
        {
            if (CurrentMainChallenegeItem != null)
            {
                Destroy(CurrentMainChallenegeItem.gameObject);
            }

            foreach (ChallenegeItem item in Items)
            {
                Destroy(item.gameObject);
            }
            // Destroy removes the objects at the end of the frame; clearing the list drops the
            // references now.
            Items.Clear();
        }


    } // class PopupsChallenges
} // namespace TeltaNex
