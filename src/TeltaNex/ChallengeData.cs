using System;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// The one challenge asset that Data, SessionData, ChallengesHandler and the challenge popups
    /// share. challenegeData is kept in EncryptedPrefs as JSON; the values the asset starts with
    /// are the start of a new save.
    /// </summary>
    [CreateAssetMenu]
    public class ChallengeData : ScriptableObject
    {
        string SaveKey = "ChallengeData";

        /// <summary>
        /// Hours from claiming a challenge's reward until a new challenge takes its place.
        /// </summary>
        public float NewChallenegeWaitTime = 1f;
        public ChallengeSaveData challenegeData = new ChallengeSaveData();

        /// <summary>
        /// challenegeData as the asset had it before anything was loaded, for ClearChallenges.
        /// </summary>
        [NonSerialized] string startValues;

        /// <summary>
        /// Replaces challenegeData with the saved one, if there is one. Called once when the game
        /// starts (ChallengesHandler.Awake).
        /// </summary>
        public void LoadChallengeData()
        {
            KeepStartValues();
            if (EncryptedPrefs.HasKey(SaveKey))
            {
                ChallengeSaveData saved = JsonUtility.FromJson<ChallengeSaveData>(EncryptedPrefs.GetString(SaveKey));
                if (saved != null)
                {
                    challenegeData = saved;
                }
            }
        }

        public void SaveCurrentChallengeData()
        {
            EncryptedPrefs.SetString(SaveKey, JsonUtility.ToJson(challenegeData));
        }

        /// <summary>
        /// No current challenges, and the main challenge and BallUnlockIndex back to the asset's
        /// start values; the saved copy is removed.
        /// </summary>
        public void ClearChallenges()
        {
            KeepStartValues();
            challenegeData = JsonUtility.FromJson<ChallengeSaveData>(startValues);
            challenegeData.currentChallenges.Clear();
            EncryptedPrefs.DeleteKey(SaveKey);
        }

        void KeepStartValues()
        {
            if (startValues == null)
            {
                startValues = JsonUtility.ToJson(challenegeData);
            }
        }
    }
}
