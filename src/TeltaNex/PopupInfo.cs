/*
 * Runs the info menu and blocks leaving it until the terms are accepted. Show syncs the accept
 * toggle and button with the stored HasAcceptedTerms flag, and Hide refuses with a toast until
 * that flag is 1. The navigation buttons call base.Hide directly, which skips that guard, and then
 * open another popup. Accepting stores the flag, closes the menu and starts remote-config setup.
 */
using UnityEngine;
using UISystem;
using UnityEngine.UI;
using TeltaNex;

namespace TeltaNex
{
	public class PopupInfo : Popup {

        public GameObject RestoreBtn;
        public Toggle IAccept;
        public Button OnIAccept;
       


        private void Start()
        {
            // The restore button is hidden as soon as the popup starts, and nothing else here
            // shows it again.
            RestoreBtn.SetActive(false);

          
        }

        public override void Show ()
		{
			Singleton<AudioManager>.Instance.PlayClip (ClipType.PanelOpen);
			base.Show ();

			// Once the terms are accepted, the toggle is locked on and the accept button stays
			// usable; before that, the toggle can be changed and the button stays disabled until
			// the toggle is on.
			if (EncryptedPrefs.GetInt("HasAcceptedTerms") == 1)
			{
				Debug.Log ("its Here");
				OnIAccept.interactable = true;
				IAccept.isOn = true;
				IAccept.interactable = false;
			}
			else
			{
				Debug.Log ("its Not Here ");
				OnIAccept.interactable = false;
				IAccept.isOn = false;
				IAccept.interactable = true;
			}

            
		}

		public override void Hide ()
		{
			// Only closes when the stored flag is 1; otherwise the popup stays open and a toast
			// explains why.
			if (EncryptedPrefs.GetInt("HasAcceptedTerms") == 1)
			{
				base.Hide ();
				Singleton<AudioManager>.Instance.PlayClip (ClipType.PanelClose);
			}
			else
			{
				ToastPlugin.ToastHelper.ShowToast("You can not go back at this stage", false);
			}
		}
		
		public void OnDisclaimer()
		{
			Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
			// base.Hide skips the acceptance guard in Hide, so these pages open even before the
			// terms are accepted; the next popup is opened through Helper.Execute with 0.2.
			base.Hide();
			Helper.Execute(this, ()=> 
			{ 
				Singleton<ViewController>.Instance.ShowPopup(PopupName.Disclaimer); 
			}, 0.2f);
		}

		public void OnHowToPlay()
		{
			Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
			base.Hide();
			Helper.Execute(this, ()=> 
			{ 
				Singleton<ViewController>.Instance.ShowPopup(PopupName.HowToPlay); 
			}, 0.2f);
		}

		public void OnTermsConditions()
        {
			Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
			base.Hide();
            Helper.Execute(this, ()=> 
			{ 
                Singleton<ViewController>.Instance.ShowPopup(PopupName.TermsConditions); 
			}, 0.2f);
		}

		public void OnAboutUs()
		{
			Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
			base.Hide();
			Helper.Execute(this, ()=> 
			{ 
				Singleton<ViewController>.Instance.ShowPopup(PopupName.AboutUs); 
			}, 0.2f);
		}

		public void OnPrivacyPolicy()
		{
			Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
			base.Hide();
			Helper.Execute(this, ()=> 
			{ 
				Singleton<ViewController>.Instance.ShowPopup(PopupName.PrivacyPolicy); 
			}, 0.2f);
		}

        public void OnEULA()
        {

            Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
            base.Hide();
            Helper.Execute(this, () =>
            {
                Singleton<ViewController>.Instance.ShowPopup(PopupName.EULA);
            }, 0.2f);
        }

		public void OnIAcceptToggle()
		{
			Singleton<AudioManager>.Instance.PlayClip(ClipType.TabClick);
			if (IAccept.isOn)
			{
				OnIAccept.interactable = true;
			}
			else
			{
				OnIAccept.interactable = false;
			}
		}

		public void OnIAccpetButton()
		{
			Singleton<AudioManager>.Instance.PlayClip (ClipType.TabClick);
			if (IAccept.isOn)
			{
				// The flag is stored before Hide, because Hide would refuse to close while it is
				// still unset.
				EncryptedPrefs.SetInt("HasAcceptedTerms", 1);
				Hide ();

                Singleton<FirebaseRemoteConfigHandler>.Instance.SetupRG ();
            }
		}

	
	}

}
