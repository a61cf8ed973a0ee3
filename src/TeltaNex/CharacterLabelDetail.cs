/*
 * Pairs a Character with a serializable display name so Unity can edit the pair in the inspector.
 */
using UnityEngine;
using TeltaNex;

namespace TeltaNex {
    [System.Serializable]
    public class CharacterLabelDetail
    {
        [SerializeField] public Character character;
        [SerializeField] public string characterName;
    } 
}
