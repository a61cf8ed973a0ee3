/*
 * Popup asking the player to rate the game, with a toggle that stores the DontShowMe preference.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
namespace TeltaNex
{
    public class PopupRateUs : Popup
    {
        public Toggle DontShowMeAgain;

        public override void Show()
        {
            base.Show();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen, false);
            // The toggle starts off on every show, whatever value was stored before.
            DontShowMeAgain.isOn = false;
        }

        public override void Hide()
        {
            base.Hide();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelClose, false);
        }

        public void OnRateUs()
        {
            // Choosing to rate also sets DontShowMe to 1, then opens the store page built from
            // this app's identifier.
            EncryptedPrefs.SetInt("DontShowMe", 1);
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
            Hide();
        }
        public void OnCancel()
        {
            Hide();
        }

        public void OnDontshowmeagain()
        {
            // Copies the toggle into the preference: on stores 1, off stores 0.
            if (DontShowMeAgain.isOn)
            {
                EncryptedPrefs.SetInt("DontShowMe", 1);
            }
            else
            {
                EncryptedPrefs.SetInt("DontShowMe", 0);
            }
        }

    } // class PopupRateUs
} // namespace TeltaNex
