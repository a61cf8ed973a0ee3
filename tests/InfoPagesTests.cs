/*
 * Opens each information page from the Info popup on the splash screen and from the main scene,
 * and checks which popup each page closes back to. It also checks the outgoing links that three of
 * the pages open. On the splash screen Info is the parent and stays open until the terms are
 * accepted; in the main scene About is the parent and Info never shows.
 */
using Xunit;

namespace Tests
{
    public class InfoPagesTests
    {
        /// <summary>
        /// Pairs a page's popup name with the class whose Hide closes it; Disclaimer has no class
        /// of its own and closes through the base Popup.
        /// </summary>
        static readonly (string page, string type)[] Pages =
        {
            ("HowToPlay", "PopupHowToPlay"), ("TermsConditions", "PopupTermsConditions"), ("AboutUs", "PopupAboutUs"),
            ("EULA", "PopupEULA"), ("PrivacyPolicy", "PopupPrivacyPolicy"), ("Disclaimer", "Popup"),
        };

        [Fact]
        public void SplashPagesReturnToInfoWhichStaysOpenUntilTheTermsAreAccepted()
        {
            Example.Game game = Play.Splash();
            // Hide leaves Info showing, since it cannot close before the terms are accepted.
            Assert.Contains("popup Info:", Play.Run(game, "call PopupInfo Hide", "screen"));
            foreach (var (page, type) in Pages)
            {
                // The 0.3-second wait lets the page open before the screen is read.
                string shown = Play.Run(game, "call PopupInfo On" + page, "wait 0.3", "screen");
                Assert.Contains("popup " + page + ":", shown);
                // Info closes behind every page, AboutUs too, though the terms are not accepted yet.
                Assert.DoesNotContain("popup Info:", shown);
                if (page == "AboutUs")
                    Assert.Contains("DEVICE ID", shown);
                shown = Play.Run(game, "call " + type + " Hide", "screen");
                Assert.Contains("popup Info:", shown);
                Assert.DoesNotContain("popup " + page + ":", shown);
            }
            // Each page is opened, and the previous one hidden, before its link button is pressed,
            // because buttons on hidden popups refuse presses.
            string links = Play.Run(game, "call PopupInfo OnTermsConditions", "wait 0.3", "call PopupTermsConditions OnTCURLClicked",
                "call PopupTermsConditions Hide", "call PopupInfo OnEULA", "wait 0.3", "call PopupEULA OnPrivacyPolicyURLClicked",
                "call PopupEULA Hide", "call PopupInfo OnPrivacyPolicy", "wait 0.3", "call PopupPrivacyPolicy OnPrivacyPolicyURLClicked");
            Assert.Contains("OpenURL: http://www.gamestudio.example/terms-conditions", links);
            Assert.Contains("OpenURL: https://www.gamepublisher.example/privacy-policy", links);
            Assert.Contains("OpenURL: https://www.gamestudio.example/privacy-policy", links);
            game.Stop();
        }

        [Fact]
        public void InTheMainScenePagesReturnToAbout()
        {
            Example.Game game = Play.MainScene();
            foreach (var (page, type) in Pages)
            {
                // The page is opened directly through ViewController, then closed with its own
                // Hide.
                string shown = Play.Run(game, "call ViewController ShowPopup " + page, "call " + type + " Hide", "screen");
                Assert.Contains("popup About:", shown);
                Assert.DoesNotContain("popup " + page + ":", shown);
                Assert.DoesNotContain("popup Info:", shown);
                // Closes About so the next page starts from the main screen.
                Play.Run(game, "call Popup Hide");
            }
            game.Stop();
        }
    }
}
