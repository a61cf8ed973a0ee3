/*
 * Keeps the game's balancing numbers as fields of one ScriptableObject asset, with per-character
 * and per-villain prices held in two dictionaries behind SetPrice and GetPrice. Purchaser reads
 * the pack, power, over and starter pack amounts from here each time a purchase is delivered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeltaNex
{
    /// <summary>
    /// Prices and tuning values. FirebaseRemoteConfigHandler fills them from the balancing server
    /// in the splash scene; the main scene reads the same asset.
    /// </summary>
    [CreateAssetMenu]
    public class RemoteData : ScriptableObject
    {
        public float Multiplier;

        public int DiamondPack1;
        public int DiamondPack2;
        public int DiamondPack3;
        public int CrazyBall;
        public int MagicalBat;
        public int NumberOfOver;
        public int ZoneSlow;
        public int defaultCoins;
        public int DefaultGameOvers;
        public int intertestialAfterShot;

        public int Reward_Double_Count_Per_Day;
        public int Add_Over_Per_Day;
        public int Free_Diamond_Per_Day;
        public int Free_Gems_Store_value;

        public int Starterpack_Currency;
        public int Starterpack_Diamonds;
        public int Starterpack_SessionCount;
        public int Starterpack_RoundCount;

        /// <summary>
        /// Unity does not serialize private Dictionary fields, so these prices are not saved in the
        /// asset and hold only what SetPrice stored while the game runs.
        /// </summary>
        Dictionary<Character, long> characterPrices = new Dictionary<Character, long>();
        Dictionary<Villain, long> villainPrices = new Dictionary<Villain, long>();

        /// <summary>
        /// A second call for the same character or villain replaces its price.
        /// </summary>
        public void SetPrice(Character character, long price) => characterPrices[character] = price;

        public void SetPrice(Villain villain, long price) => villainPrices[villain] = price;

        /// <summary>
        /// A character or villain with no price set gives 0, not an error.
        /// </summary>
        public long GetPrice(Character character) => characterPrices.TryGetValue(character, out long price) ? price : 0;

        public long GetPrice(Villain villain) => villainPrices.TryGetValue(villain, out long price) ? price : 0;
    }
}
