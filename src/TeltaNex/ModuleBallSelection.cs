using UISystem;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// Ball tab of the shop. Each entry's children are: 0 selected highlight, 1 lock overlay.
    /// Balls below ChallengeData's BallUnlockIndex are open; the main challenge opens the rest
    /// one by one.
    /// </summary>
    public class ModuleBallSelection : Module
    {
        public GameObject[] balls;

        public override void Show()
        {
            base.Show();
            ToggleBalls();

            // The ball guide runs while it has not been done, after the bat guide; a guide already
            // on screen is not started again.
            TutorialsHandler tutorials = Singleton<TutorialsHandler>.Instance;
            if (EncryptedPrefs.GetInt("IsBallShopShown") == 0 && EncryptedPrefs.GetInt("IsBatShopShown") == 1
                && !(tutorials.isTutorialActive && tutorials.CurrentActiveIndex == 4))
            {
                tutorials.StartBallShopTutorial();
            }
        }

        public void OnSelectBall(int index)
        {
            if (IsBallUnlocked(index))
            {
                Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
                Singleton<Data>.Instance.sessionData.SetSelectedBall(index);
                Baller.Instance.ChangeBallTexture();
            }
            else
            {
                ToastPlugin.ToastHelper.ShowToast("Complete challenges to unlock this ball");
            }
            ToggleBalls();
        }

        bool IsBallUnlocked(int index)
        {
            return index < Singleton<Data>.Instance.challengeData.challenegeData.BallUnlockIndex;
        }

        void ToggleBalls()
        {
            int selected = Singleton<Data>.Instance.sessionData.GetSelectedBall();
            for (int i = 0; i < balls.Length; i++)
            {
                balls[i].transform.GetChild(0).gameObject.SetActive(i == selected);
                balls[i].transform.GetChild(1).gameObject.SetActive(!IsBallUnlocked(i));
            }
        }
    }
}
