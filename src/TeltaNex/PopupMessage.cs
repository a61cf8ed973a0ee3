/*
 * Popup that shows a given text: ShowMessage writes the message into its Text field and then shows
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
namespace TeltaNex
{
    public class PopupMessage : Popup
    {
        public Text MessageText;

        public void ShowMessage(string Msg)
        {
            MessageText.text = Msg;
            Show();
        }

        public override void Hide()
        {
            base.Hide();
           
        }
    }
}
