using UISystem;

namespace TeltaNex
{
    /// <summary>
    /// A full screen of the game, found by its name through ViewController.
    /// </summary>
    public class Screen : Animatable
    {
        public ScreenName screenName;
    }
}
