// Stand-in for the Android toast plugin (ToastPlugin.ToastHelper): prints "Toast: <text>".
using UnityEngine;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string text, bool longDuration = false)
        {
            Debug.Log("Toast: " + text);
        }
    }
}
