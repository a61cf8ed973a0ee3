/*
 * Two navigation modes. Auto is first and so the default value 0.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public enum NavigationMode
    {
        Auto, Manual
    }


}
