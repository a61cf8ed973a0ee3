/*
 * Shows the how-to-play panel and, on closing, returns to the About or Info popup.
 */
using UnityEngine;
using UISystem;

namespace TeltaNex
{
	public class PopupHowToPlay : Popup {

		public override void Show ()
		{
			base.Show ();
			Singleton<AudioManager>.Instance.PlayClip(ClipType.PanelOpen);
		}

		public override void Hide ()
		{
			base.Hide ();
            // With no SplashScreenLoader instance, closing returns to About; otherwise it returns
            // to Info.
            if(SplashScreenLoader.Instance == null)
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
