using UISystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TeltaNex
{
    /// <summary>
    /// Splash scene only: with the terms accepted it fetches the remote values, which then load
    /// the main scene; otherwise the Info popup asks for the terms first. Instance reads null once
    /// the main scene has replaced the splash scene.
    /// </summary>
    public class SplashScreenLoader : MonoBehaviour
    {
        public static SplashScreenLoader Instance;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            if (EncryptedPrefs.GetInt("HasAcceptedTerms") == 1)
                Singleton<FirebaseRemoteConfigHandler>.Instance.SetupRG();
            else
                Singleton<ViewController>.Instance.ShowPopup(PopupName.Info);
        }

        public void LoadScene()
        {
            SceneManager.LoadScene(1);
        }
    }
}
