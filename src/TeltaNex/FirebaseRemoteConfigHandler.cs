/*
 * Loads game values from remote config into remoteData and starts the splash scene once they are
 * in. SetupRG initializes the plugins, and the game balancing callback calls
 * FetchValueFromRGServer. That method first queues the StartTask coroutine and then reads each key
 * through PluginsManager. StartTask polls hasFetched every frame and only moves on after that pass
 * sets it. FetchUpdatedDataTask and FetchingData are a Firebase Remote Config path that fills the
 * same character and villain prices and sets the same flag.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using RGPlugins;
using RGPlugins.GameBalancing;
using RGPlugins.Utilities;
using UnityEngine;


namespace TeltaNex
{


    public class FirebaseRemoteConfigHandler : Singleton<FirebaseRemoteConfigHandler>
    {
        public string AngleWideningMultiplierString = "Variable_AngleWideningMultiplier";

        /// <summary>
        /// These keys, and the string fields from DiamondPack1 on, name remote variables.
        /// FetchValueFromRGServer passes each one to PluginsManager.GetVariableValue and parses the
        /// result into the remoteData field of the same name.
        /// </summary>
        public string Reward_Double_Count_Per_Day = "Reward_Double_Count_Per_Day";
        public string Add_Over_Per_Day = "Add_Over_Per_Day";
        public string Free_Diamond_Per_Day = "Free_Diamond_Per_Day";
        public string Free_Gems_Store_value = "Free_Gems_Store_value";

        public string Starterpack_Currency = "starterpack_Currency";
        public string Starterpack_Diamonds = "starterpack_Diamonds";
        public string Starterpack_SessionCount = "starterpack_sessioncount";
        public string Starterpack_RoundCount = "starterpack_roundscount";

        [SerializeField] public RemoteData remoteData;
        /// <summary>
        /// Each entry pairs a remote key (characterName) with the character whose price it sets.
        /// villianArray does the same for villains.
        /// </summary>
        [SerializeField] public CharacterLabelDetail[] characterArray;
        [SerializeField] public VillianLabelDetail[] villianArray;

        public string DiamondPack1;
        public string DiamondPack2;
        public string DiamondPack3;
        public string CrazyBall;
        public string MagicalBat;
        public string NumberOfOver;
        public string ZoneSlow;
        public string defaultCoins;
        public string DefaultGameOvers;
        public string intertestialAfterShot;
        /// <summary>
        /// Set at the end of either fetch path. StartTask waits on it before loading the next
        /// scene.
        /// </summary>
        public bool hasFetched = false;

        public override void Awake()
        {
            base.Awake();
        }

        public void SetupRG()
        {
            RGPluginsManager.Initialize();
            RGAdMediationManager.Initialize();
            // Values are fetched from this callback, after the balancing plugin reports itself
            // initialized, not straight after Initialize returns.
            GameBalancingPlugin.Initialize(Application.systemLanguage.ToString(), false, () =>
            {
                RGPluginsLogs.Log("Game Balancing Plugin Initialized ");
                FetchValueFromRGServer();
            }, false);
        }

        public void FetchValueFromRGServer()
        {
            
            // Queued before any value is read, so the splash coroutine is already waiting. It
            // yields until hasFetched is set at the end of this method.
            UnityMainThreadDispatcher.Instance().Enqueue(StartTask());

            long price;
            for (int i = 0; i < characterArray.Length; i++)
            {
                // A missing or non-numeric value keeps the earlier price, so the method still
                // reaches hasFetched and the splash coroutine goes on.
                if (long.TryParse(PluginsManager.GetVariableValue(characterArray[i].characterName), out price))
                    remoteData.SetPrice(characterArray[i].character, price);
            }

            for (int j = 0; j < villianArray.Length; j++)
            {
                if (long.TryParse(PluginsManager.GetVariableValue(villianArray[j].villianName), out price))
                    remoteData.SetPrice(villianArray[j].villain, price);

            }

            // Unlike the price loops, int.TryParse writes 0 into the field when the value is
            // missing or not a number. A failed key therefore sets that remoteData value to 0
            // rather than keeping its old value.
            int.TryParse(PluginsManager.GetVariableValue(DiamondPack1), out remoteData.DiamondPack1);
            Debug.Log("Diamond pack 1" + remoteData.DiamondPack1);

            int.TryParse(PluginsManager.GetVariableValue(DiamondPack2), out remoteData.DiamondPack2);
            Debug.Log("Diamond pack 2" + remoteData.DiamondPack2);

            int.TryParse(PluginsManager.GetVariableValue(DiamondPack3), out remoteData.DiamondPack3);
            Debug.Log("Diamond pack 3" + remoteData.DiamondPack3);

            int.TryParse(PluginsManager.GetVariableValue(MagicalBat), out remoteData.MagicalBat);
            Debug.Log("Magical Bat" + remoteData.MagicalBat);

            int.TryParse(PluginsManager.GetVariableValue(ZoneSlow), out remoteData.ZoneSlow);
            Debug.Log("Zone Slow" + remoteData.ZoneSlow);

            int.TryParse(PluginsManager.GetVariableValue(NumberOfOver), out remoteData.NumberOfOver);
            Debug.Log("Number Of Overs" + remoteData.NumberOfOver);

            int.TryParse(PluginsManager.GetVariableValue(CrazyBall), out remoteData.CrazyBall);
            Debug.Log("Crazy Ball" + remoteData.CrazyBall);

            int.TryParse(PluginsManager.GetVariableValue(intertestialAfterShot), out remoteData.intertestialAfterShot);
            Debug.Log("Intertestial After Shot" + remoteData.intertestialAfterShot);

            int.TryParse(PluginsManager.GetVariableValue(defaultCoins), out remoteData.defaultCoins);
            Debug.Log("Default coins" + remoteData.defaultCoins);

            int.TryParse(PluginsManager.GetVariableValue(DefaultGameOvers), out remoteData.DefaultGameOvers);
            Debug.Log("Default Gameover" + remoteData.DefaultGameOvers);


            int.TryParse(PluginsManager.GetVariableValue(Reward_Double_Count_Per_Day), out remoteData.Reward_Double_Count_Per_Day);
            Debug.Log("Rewarded Double Count" + remoteData.Reward_Double_Count_Per_Day);

            int.TryParse(PluginsManager.GetVariableValue(Add_Over_Per_Day), out remoteData.Add_Over_Per_Day);
            Debug.Log("Add over per day" + remoteData.Add_Over_Per_Day);

            int.TryParse(PluginsManager.GetVariableValue(Free_Diamond_Per_Day), out remoteData.Free_Diamond_Per_Day);
            Debug.Log("Free Diamond per day" + remoteData.Free_Diamond_Per_Day);

            int.TryParse(PluginsManager.GetVariableValue(Free_Gems_Store_value), out remoteData.Free_Gems_Store_value);
            Debug.Log("Free Gems Store Value" + remoteData.Free_Gems_Store_value);

            int.TryParse(PluginsManager.GetVariableValue(Starterpack_Currency), out remoteData.Starterpack_Currency);
            Debug.Log("StarterPack_Currency Value" + remoteData.Starterpack_Currency);

            int.TryParse(PluginsManager.GetVariableValue(Starterpack_Diamonds), out remoteData.Starterpack_Diamonds);
            Debug.Log("StarterPack_Diamonds Value" + remoteData.Starterpack_Diamonds);

            int.TryParse(PluginsManager.GetVariableValue(Starterpack_RoundCount), out remoteData.Starterpack_RoundCount);
            Debug.Log("StarterPack_RoundCount Value" + remoteData.Starterpack_RoundCount);

            int.TryParse(PluginsManager.GetVariableValue(Starterpack_SessionCount), out remoteData.Starterpack_SessionCount);
            Debug.Log("StarterPack_SessionCount Value" + remoteData.Starterpack_SessionCount);

            // Set last, after every key has been parsed, which releases the StartTask loop.
            hasFetched = true;

            Debug.Log("Has fetched");
        }

        IEnumerator StartTask()
        {
            // Yields one frame per pass until hasFetched turns true. There is no timeout, so a
            // fetch that never finishes keeps the splash waiting.
            while (hasFetched == false)
            {
                Debug.Log("Has Fetched is False in While");
                yield return null;
            }

            if (hasFetched == true)
            {                
                // The scene loads only when the terms flag is 1. Otherwise the coroutine ends
                // without loading a scene.
                if (EncryptedPrefs.GetInt("HasAcceptedTerms") == 1)
                {
                    SplashScreenLoader.Instance.LoadScene();

                }


                yield return null;
            }
            else
            {
                Debug.Log("Has Fetched is False");
                yield return null;
            }

        }

        private Task FetchUpdatedDataTask()
        {
            // A cache expiration of zero asks Firebase to fetch from the server rather than reuse
            // cached values. FetchingData runs as the continuation once the fetch task ends.
            Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
            return fetchTask.ContinueWith(FetchingData);

        }

        private void FetchingData(Task fetchTask)
        {
            // IsCompleted is true whether the fetch succeeded, faulted or was cancelled, so values
            // are activated and read in each of those cases.
            if (fetchTask.IsCompleted)
            {
                // Fetched values must be activated before GetValue returns them, so this comes
                // before the price loops.
                FirebaseRemoteConfig.ActivateFetched();

                for (int i = 0; i < characterArray.Length; i++)
                {
                    // Every listed character and villain gets a price here from LongValue, with no
                    // check for a missing or bad value like the TryParse check in
                    // FetchValueFromRGServer.
                    remoteData.SetPrice(characterArray[i].character, FirebaseRemoteConfig.GetValue(characterArray[i].characterName).LongValue);
                }

                for (int j = 0; j < villianArray.Length; j++)
                {
                    remoteData.SetPrice(villianArray[j].villain, FirebaseRemoteConfig.GetValue(villianArray[j].villianName).LongValue);

                }
                hasFetched = true;
                Debug.Log("Fetched All values");
            }


        }
    }
}
