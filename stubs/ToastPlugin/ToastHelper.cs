// Stand-in for the Android toast plugin (ToastPlugin.ToastHelper): prints "Toast: <text>" and keeps
// what was shown.
using System.Collections.Generic;
using UnityEngine;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        static readonly List<string> shown = new List<string>();

        /// <summary>Stand-in only: the text of the last toast, or null before the first.</summary>
        public static string LastToast { get; private set; }

        /// <summary>Stand-in only: every toast shown so far, oldest first.</summary>
        public static IReadOnlyList<string> Shown
        {
            get { return shown.ToArray(); }
        }

        public static void ShowToast(string text, bool longDuration = false)
        {
            LastToast = text;
            shown.Add(text);
            Debug.Log("Toast: " + text);
        }

        internal static void Reset()
        {
            LastToast = null;
            shown.Clear();
        }
    }
}
