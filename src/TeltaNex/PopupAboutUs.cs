/*
 * Popup that fills in the device identifier and app version when shown. On hide it opens another
 * popup: About when no SplashScreenLoader instance exists, and Info otherwise. Opening and closing
 * each play a panel sound.
 */
using RGPlugins.Utilities;
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNex
{
    public class PopupAboutUs : Popup
    {
        public Text DeviceId_Text;
        public Text GameVersion_Text;

        public override void Show()
        {
            base.Show();
            Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen);
            DeviceInfoAndroid.Initialize();
            DeviceId_Text.text = "DEVICE ID\n" + DeviceInfoManager.GetDeviceUniqueIdentifier();
            GameVersion_Text.text = "v " + Application.version;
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
    }
}
