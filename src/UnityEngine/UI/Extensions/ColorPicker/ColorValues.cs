/*
 * Lists the colour channels a picker edits: RGBA plus hue, saturation and value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R, G, B, A, Hue, Saturation, Value
    }
}
