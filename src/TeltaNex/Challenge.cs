using System;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// One challenge: reach amount events of one kind (obstacles) for a diamond reward. targetTime
    /// is written as local text when the reward is claimed; once it has passed, ChallengesHandler
    /// replaces the challenge with a new one.
    /// </summary>
    [Serializable]
    public class Challenge
    {
        public TypeOfAchievement obstacles;
        public int amount;
        public int progressValue;
        public int rewardDiamond;
        public int rewardTrophies;
        public bool isCompleted;
        public bool isRewardCollected;
        public string targetTime;
    }
}
