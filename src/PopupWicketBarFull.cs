/*
 * A popup type with no members of its own; all of its behaviour comes from Popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using TeltaNex;
public class PopupWicketBarFull : Popup {
}
