/*
 * Popup showing scrolling terms text plus two link handlers. Like the about popup, on hide it
 * opens About when no SplashScreenLoader instance exists, and Info otherwise.
 */
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    public class PopupEULA : Popup
    {
        public RectTransform Content;

        public override void Show()
        {
            // Puts the content back at y 0 before showing, so the text opens at its top and not
            // where it was last left.
            Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, 0f);
            base.Show();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen);
        }

        public override void Hide()
        {
            base.Hide();
            if (SplashScreenLoader.Instance == null)
            {
                Singleton<ViewController>.Instance.ShowPopup(PopupName.About);
            }
            else
            {
                Singleton<ViewController>.Instance.ShowPopup(PopupName.Info);
            }
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose);
        }

        /// <summary>
        /// Both handlers pass a fixed web address to Application.OpenURL.
        /// </summary>
        public void OnTCURLClicked()
        {
            Application.OpenURL("http://www.gamepublisher.example/terms-conditions");
        }

        public void OnPrivacyPolicyURLClicked()
        {
            Application.OpenURL("https://www.gamepublisher.example/privacy-policy");
        }
    }
}
