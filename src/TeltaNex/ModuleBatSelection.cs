using UISystem;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// Bat tab of the shop. Each entry's child 0 is its selected highlight. Every bat is open;
    /// selecting one puts it in the batsman's hands and in the shop's preview.
    /// </summary>
    public class ModuleBatSelection : Module
    {
        public GameObject[] bats;
        public BatChangeRenderImage batPreview;

        public override void Show()
        {
            base.Show();
            MarkSelected();

            // The bat guide runs while it has not been done; a guide already on screen is not
            // started again.
            TutorialsHandler tutorials = Singleton<TutorialsHandler>.Instance;
            if (EncryptedPrefs.GetInt("IsBatShopShown") == 0 && !(tutorials.isTutorialActive && tutorials.CurrentActiveIndex == 3))
            {
                tutorials.StartShopBatTutorial();
            }
        }

        public void OnSelectBat(int index)
        {
            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
            Singleton<Data>.Instance.sessionData.SetSelectedBat(index);
            Batsman.Instance.ChangeBatModel();
            if (batPreview != null)
            {
                batPreview.ChangeBatModel();
            }
            MarkSelected();
        }

        void MarkSelected()
        {
            int selected = Singleton<Data>.Instance.sessionData.GetSelectedBat();
            for (int i = 0; i < bats.Length; i++)
            {
                bats[i].transform.GetChild(0).gameObject.SetActive(i == selected);
            }
        }
    }
}
