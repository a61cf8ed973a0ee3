/*
 * Popup showing the privacy policy text. Show scrolls the content to the top and plays the open
 * sound, and the link button opens the policy page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
namespace TeltaNex
{
    public class PopupPrivacyPolicy : Popup
    {

        public RectTransform Content;

        public override void Show()
        {
            // Scrolls the content to y = 0 before showing so the text opens at the top.
            Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, 0);
            base.Show();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen, false);
        }

        public override void Hide()
        {            
            base.Hide();

            // Closing returns to the About popup when no SplashScreenLoader instance exists, and
            // to the Info popup when one does.
            if (SplashScreenLoader.Instance == null)
            {
                Singleton<ViewController>.Instance.ShowPopup(PopupName.About);
            }
            else
            {
                Singleton<ViewController>.Instance.ShowPopup(PopupName.Info);
            }
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose, false);

        }

        public void OnPrivacyPolicyURLClicked()
        {
            Application.OpenURL("https://www.gamestudio.example/privacy-policy");
        }

    } // class PopupPrivacyPolicy
} // namespace TeltaNex
