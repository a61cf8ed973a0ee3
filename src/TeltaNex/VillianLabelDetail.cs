/*
 * Pairs a Villain with a serializable display name for editing in the Unity inspector.
 */
using UnityEngine;
using TeltaNex;

namespace TeltaNex
{
    [System.Serializable]
    public class VillianLabelDetail
    {
        [SerializeField] public Villain villain;
        [SerializeField] public string villianName;
    }
}
