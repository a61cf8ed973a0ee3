/*
 * Names the screens and popups the UI can refer to, and whether a UI animation shows or hides.
 */
namespace UISystem
{
    public enum ScreenName
    {
        None,
        // Panel
        Main
    }

    /// <summary>
    /// None is 0, the default. Popups run from Settings=1 to Exit=25 in declaration order.
    /// </summary>
    public enum PopupName
    {
        None,

        // POpup
        Settings,
        Challenges,
        Characters,
        Shop,
        GameOver,
        LevelUp,
        WatchWicketAd,
        WicketBarFull,
        OfflineEarning,
        IAPStore,
        Info,
        HowToPlay,
        TermsConditions,
        AboutUs,
        EULA,
        PrivacyPolicy,
        RateUs,
        FacebookLeaderboard,
        NoEnoughBalls,
        Disclaimer,
        GooglePlayGames,
        About,
        Message,
        StarterPack,
        Exit
    }

    public enum UIAnimationType
    {
        Show,
        Hide
    }

}
