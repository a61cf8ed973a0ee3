using System.Collections.Generic;

namespace UISystem
{
    /// <summary>
    /// Opens the popups and finds the screens of the loaded scene.
    /// </summary>
    public class ViewController : Singleton<ViewController>
    {
        public List<Popup> popups = new List<Popup>();
        public List<TeltaNex.Screen> screens = new List<TeltaNex.Screen>();

        public void ShowPopup(PopupName popupName)
        {
            GetPopup<Popup>(popupName).Show();
        }

        public T GetPopup<T>(PopupName popupName) where T : Popup
        {
            return popups.Find(p => p.popupName == popupName) as T;
        }

        public T GetScreen<T>(ScreenName screenName) where T : TeltaNex.Screen
        {
            return screens.Find(s => s.screenName == screenName) as T;
        }

        /// <summary>
        /// Hides every open popup; a popup whose Hide refuses stays open.
        /// </summary>
        public void DisableOpenPopup()
        {
            foreach (Popup popup in popups)
            {
                if (popup.isActive)
                    popup.Hide();
            }
        }
    }
}
