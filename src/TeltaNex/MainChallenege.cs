using System;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// The main challenge: claim the rewards of amount challenges to unlock the next ball.
    /// </summary>
    [Serializable]
    public class MainChallenege
    {
        public int amount;
        public int progressValue;
    }
}
