/*
 * Builds the splash scene in code: an event system, the audio manager, the Firebase components, a
 * remote-config handler bound to the game's remote data, the splash loader, and a canvas holding
 * the Info popup and its pages. Build calls Audio and InfoPages, and InfoPages creates each page
 * through Popup, which registers it with the canvas's ViewController under its PopupName. Audio,
 * Popup and InfoPages take or return their parts, so other scene builders can call them too.
 */
using System;
using System.Linq;
using TeltaNex;
using UISystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Wiring;

namespace Example
{
    /// <summary>
    /// Scene 0: Firebase, the remote values, the splash loader, and the terms (Info) popup with its
    /// pages. Also the pieces both scenes share: the audio and the info pages.
    /// </summary>
    public static class SplashScene
    {
        public static void Build(Game g)
        {
            Go("EventSystem").Add<EventSystem>();
            Audio();
            GameObject firebase = Go("Firebase");
            firebase.Add<FirebaseInitializer>();
            firebase.Add<FirebasePushHandler>();

            FirebaseRemoteConfigHandler config = Make<FirebaseRemoteConfigHandler>("RemoteConfig");
            // The handler shares the game's remote data object, so values it fetches land where
            // the game reads them.
            config.remoteData = g.Remote;
            // The balancing server's variable names: the enum names for prices, else the field's.
            config.characterArray = Enum.GetValues<Character>().Select(c => new CharacterLabelDetail { character = c, characterName = c.ToString() }).ToArray();
            config.villianArray = Enum.GetValues<Villain>().Select(v => new VillianLabelDetail { villain = v, villianName = v.ToString() }).ToArray();
            // Each listed field receives its own name as its value, so the remote variable name
            // equals the field name. Set throws MissingFieldException if the handler has no field
            // by that name.
            foreach (string key in new[] { "DiamondPack1", "DiamondPack2", "DiamondPack3", "CrazyBall", "MagicalBat", "NumberOfOver", "ZoneSlow", "defaultCoins", "DefaultGameOvers", "intertestialAfterShot" })
                Set(config, key, key);

            Make<SplashScreenLoader>("SplashScreenLoader");
            Transform canvas = Go("Canvas").transform;
            // The ViewController sits on the canvas object itself, and every popup below becomes a
            // child of that canvas.
            InfoPages(canvas, canvas.gameObject.Add<ViewController>());
        }

        public static AudioManager Audio()
        {
            AudioManager audio = Make<AudioManager>("AudioManager");
            audio.musicSource = Make<AudioSource>("Music", audio.transform);
            audio.sfxSource = Make<AudioSource>("Effects", audio.transform);
            audio.sfxSource2 = Make<AudioSource>("Effects2", audio.transform);
            // One clip per ClipType value, in Enum.GetValues order, so a clip's index matches its
            // value's position. Each clip is 4410 mono samples at 44100 Hz, which is 0.1 s.
            audio.clips = Enum.GetValues<ClipType>().Select(c => AudioClip.Create(c.ToString(), 4410, 1, 44100, false)).ToArray();
            return audio;
        }

        /// <summary>A popup of the view controller, with an optional title and close button.</summary>
        public static T Popup<T>(Transform canvas, ViewController vc, PopupName name, string title = null, string close = "Hide") where T : Popup
        {
            // The object takes the popup's enum name, so PopupName.Info gives an object called
            // "Info".
            T p = Make<T>(name.ToString(), canvas);
            p.popupName = name;
            vc.popups.Add(p);
            if (title != null)
                Text(p.transform, "Title", title);
            // The close button records a ButtonCall to the method named by close, "Hide" by
            // default. Passing null leaves the popup without one.
            if (close != null)
                Button(p.transform, "Close", p, close);
            return p;
        }

        /// <summary>The Info (terms) popup and the pages it links to.</summary>
        public static void InfoPages(Transform canvas, ViewController vc)
        {
            PopupInfo info = Popup<PopupInfo>(canvas, vc, PopupName.Info, "Info");
            Text(info.transform, "Body", "Please accept the Terms & Conditions, the EULA and the Privacy Policy to play.");
            // No target is given, so this button gets no ButtonCall.
            info.RestoreBtn = Button(info.transform, "Restore").gameObject;
            // The toggle's bool is dropped; OnIAcceptToggle is called on every change.
            info.IAccept = Toggle(info.transform, "IAccept", on => info.OnIAcceptToggle());
            Text(info.IAccept.transform, "Label", "I accept the terms");
            info.OnIAccept = Button(info.transform, "Accept", info, "OnIAccpetButton");
            // Substring(2) drops the "On" prefix, so "OnEULA" makes a button named "EULA" that
            // calls OnEULA on the Info popup.
            foreach (string link in new[] { "OnHowToPlay", "OnTermsConditions", "OnAboutUs", "OnEULA", "OnPrivacyPolicy", "OnDisclaimer" })
                Button(info.transform, link.Substring(2), info, link);

            Text(Popup<PopupHowToPlay>(canvas, vc, PopupName.HowToPlay, "How to play").transform, "Body",
                "Tap to swing when the bowler bowls; a straight arrow hits a perfect shot. Tap again after the ball lands to bounce it further.");

            PopupTermsConditions terms = Popup<PopupTermsConditions>(canvas, vc, PopupName.TermsConditions, "Terms & Conditions");
            // The Content rect is the parent of the body text, so the text sits inside it rather
            // than directly on the popup.
            terms.Content = Rect(terms.transform, "Content");
            Text(terms.Content, "Body", "By playing you agree to the terms of use.");
            Button(terms.transform, "TermsLink", terms, "OnTCURLClicked");
            Button(terms.transform, "PrivacyLink", terms, "OnPrivacyPolicyURLClicked");

            PopupAboutUs about = Popup<PopupAboutUs>(canvas, vc, PopupName.AboutUs, "About us");
            // Both texts start empty and are stored on the popup's fields.
            about.DeviceId_Text = Text(about.transform, "DeviceId");
            about.GameVersion_Text = Text(about.transform, "Version");

            PopupEULA eula = Popup<PopupEULA>(canvas, vc, PopupName.EULA, "EULA");
            eula.Content = Rect(eula.transform, "Content");
            Text(eula.Content, "Body", "End user licence agreement.");
            Button(eula.transform, "TermsLink", eula, "OnTCURLClicked");
            Button(eula.transform, "PrivacyLink", eula, "OnPrivacyPolicyURLClicked");

            PopupPrivacyPolicy privacy = Popup<PopupPrivacyPolicy>(canvas, vc, PopupName.PrivacyPolicy, "Privacy Policy");
            privacy.Content = Rect(privacy.transform, "Content");
            Text(privacy.Content, "Body", "What the game keeps about you.");
            // Unlike the Terms and EULA pages, this page gets only the privacy link.
            Button(privacy.transform, "PrivacyLink", privacy, "OnPrivacyPolicyURLClicked");

            // A page like HowToPlay: closing it returns to Info (About in the main scene).
            Text(Popup<PopupHowToPlay>(canvas, vc, PopupName.Disclaimer, "Disclaimer").transform, "Body",
                "All characters are fictional.");
        }
    }
}
