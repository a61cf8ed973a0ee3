/*
 * Selection flags plus a transform. A Component's inherited transform property satisfies that
 * member.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public interface IBoxSelectable
    {
        bool selected { get; set; }
        bool preSelected { get; set; }
        Transform transform { get; }
    }
}
