/*
 * Checks the settings popup. The sound and music switches change their button icons and mute the
 * audio sources, and the choice survives a restart. Social login and logout still reach the
 * settings popup after a scene reload. The audio manager is fetched again after the restart,
 * because Restart starts a new game.
 */
using TeltaNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SoundAndMusicSwitchTheIconsMuteTheSourcesAndOutlastARestart()
        {
            Example.Game game = Play.MainScene();
            Play.Run(game, "call ViewController ShowPopup Settings", "call PopupSettings OnToggleSound", "call PopupSettings OnToggleMusic");
            // Fetched after the popup opens, so the active instance is the one read.
            PopupSettings settings = Object.FindObjectOfType<PopupSettings>();
            AudioManager audio = Singleton<AudioManager>.Instance;
            Assert.Same(settings.off, settings.soundButton.GetComponent<Image>().overrideSprite);
            Assert.Same(settings.off, settings.musicButton.GetComponent<Image>().overrideSprite);
            // Sound controls both effect sources, and music controls the music source.
            Assert.True(audio.sfxSource.mute && audio.sfxSource2.mute && audio.musicSource.mute);

            game = Play.Restart(game);
            audio = Singleton<AudioManager>.Instance;
            Assert.True(audio.sfxSource.mute && audio.sfxSource2.mute && audio.musicSource.mute);
            // Only sound is switched back, so music stays muted.
            Play.Run(game, "call ViewController ShowPopup Settings", "call PopupSettings OnToggleSound");
            settings = Object.FindObjectOfType<PopupSettings>();
            Assert.Same(settings.on, settings.soundButton.GetComponent<Image>().overrideSprite);
            Assert.Same(settings.off, settings.musicButton.GetComponent<Image>().overrideSprite);
            Assert.False(audio.sfxSource.mute || audio.sfxSource2.mute);
            Assert.True(audio.musicSource.mute);
            game.Stop();
        }

        [Fact]
        public void AfterTheSceneReloadsLoginAndLogoutStillReachTheSettings()
        {
            Example.Game game = Play.MainScene();
            // The R key reloads the scene; logging in and then out again must still find the
            // Settings popup without exceptions.
            string shown = Play.Run(game, "key R", "wait 3", "call ViewController ShowPopup Settings", "call PopupSettings OnFacebookLogin",
                "wait 2", "call PopupSettings OnFacebookLogin", "wait 2", "screen");
            Assert.DoesNotContain("Exception", shown);
            Assert.Contains("Toast: You have been logged out successfully!", shown);
            // After logout the button reads Login again.
            Assert.Contains("popup Settings: Settings | Diamonds 0 | Login", shown);
            game.Stop();
        }
    }
}
