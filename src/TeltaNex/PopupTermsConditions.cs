/*
 * Popup showing terms and conditions, with buttons that open the terms page and the privacy policy
 * page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
namespace TeltaNex
{
    public class PopupTermsConditions : Popup
    {

        public RectTransform Content;

        public override void Show()
        {
            base.Show();
            // Resets the scroll to y = 0, here after base.Show, so the text opens at the top.
            Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, 0);
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen, false);
        }

        public override void Hide()
        {
            base.Hide();

            // With no SplashScreenLoader instance, closing goes back to About; otherwise it goes
            // to Info.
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

        public void OnTCURLClicked()
        {
            Application.OpenURL("http://www.gamestudio.example/terms-conditions");
        }

        public void OnPrivacyPolicyURLClicked()
        {
            Application.OpenURL("https://www.gamestudio.example/privacy-policy");
        }

    } // class PopupTermsConditions
} // namespace TeltaNex
