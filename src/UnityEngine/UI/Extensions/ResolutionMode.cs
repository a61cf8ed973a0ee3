/*
 * Resolution options: none, per segment or per line. None is the default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode
    {
        None, PerSegment, PerLine
    }
}
