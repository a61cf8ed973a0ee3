using System;
using System.Collections.Generic;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// The part of ChallengeData that is saved: the current challenges, the first ball still
    /// locked (balls below BallUnlockIndex are open) and the main challenge.
    /// </summary>
    [Serializable]
    public class ChallengeSaveData
    {
        public List<Challenge> currentChallenges = new List<Challenge>();
        public int BallUnlockIndex;
        public MainChallenege Mainchallenege = new MainChallenege();
    }
}
