using System.Collections.Generic;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// The pool that new challenges are drawn from. ChallengesHandler copies an entry when it
    /// draws it, so the entries here keep their start values.
    /// </summary>
    [CreateAssetMenu]
    public class GameDatabase : ScriptableObject
    {
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// Clears the progress fields of every pool entry.
        /// </summary>
        public void ResetChallengeData()
        {
            foreach (Challenge c in challenges)
            {
                c.progressValue = 0;
                c.isCompleted = false;
                c.isRewardCollected = false;
                c.targetTime = string.Empty;
            }
        }
    }
}
