/*
 * Keeps the player's saved and per-round state in one ScriptableObject: cash, coins, level,
 * upgrades, selections, unlocks, power-ups, overs and balls, and daily ad caps. Most setters
 * update a field and write it straight to EncryptedPrefs under a key string set in the inspector.
 * Most getters return the cached field, but the ad cap properties and GetCurrentOver read prefs
 * directly. Init must run first to load the fields and apply the overs count. ResetSaves wipes the
 * keys and restores defaults. ChangeState drives per-state bookkeeping, and GameEvents tells
 * listeners about cash, coin, ball, level and state changes.
 */
using UnityEngine;
using RGPlugins;
using System;

namespace TeltaNex
{
    [CreateAssetMenu]
    public class SessionData : ScriptableObject
    {
        #region Challenge Objects
        /// <summary>
        /// ResetSaves clears both of these through ClearChallenges and ResetChallengeData.
        /// </summary>
        [Header("Challenge Objects")]
        [SerializeField] public GameDatabase _GameDatabase;
        [SerializeField] public ChallengeData _ChallengeData;
        #endregion

        #region member veriables
        /// <summary>
        /// Mirrors the "FirstRun" pref. Init treats a missing key as a first run, and
        /// setFirstRunStatus updates the field and the pref together.
        /// </summary>
        [SerializeField] bool isFirstRun;


        /// <summary>
        /// Holds the raw payout set by CalculateEarnings. GetEarnedMoney adds the level bonus when
        /// it is read.
        /// </summary>
        [SerializeField] int earnedMoney;
        /// <summary>
        /// Balance before the latest SetTotalCash call. Init sets it to the loaded balance, so a
        /// round starts with no difference.
        /// </summary>
        [SerializeField] int lastTotalCash;
        [SerializeField] int totalCash;
        [SerializeField] int playerLevel;
        /// <summary>
        /// Indexed by (int)Upgrade and parallel to upgradeLevelString. Init and ResetSaves walk the
        /// first four entries, so both arrays need at least four.
        /// </summary>
        [SerializeField] int[] upgradeLevel;

        /// <summary>
        /// Balls left in the current set, saved under wicketCountString. SetBallCount keeps it
        /// between 0 and TotalBallCount.
        /// </summary>
        [SerializeField] int BallCount;


        /// <summary>
        /// Pref key names filled in the inspector. Every load and save goes through them, so
        /// changing one leaves the old saved value unread.
        /// </summary>
        [SerializeField] string[] upgradeLevelString;

        [SerializeField] string totalCashString;
        [SerializeField] string playerLevelString;
        [SerializeField] string highestDistanceCoveredString;

        [SerializeField] string coinCountString;
        [SerializeField] string batSelectedString;
        [SerializeField] string ballSelectedString;
        [SerializeField] string villainSelectedString;
        [SerializeField] string friendSelectedString;
        [SerializeField] string highScorePositionString;
        [SerializeField] string soundString;
        [SerializeField] string musicString;

        [SerializeField] string wicketCountString;
        [SerializeField] string friendUnlockedString;
        [SerializeField] string villainUnlockedString;

        /// <summary>
        /// Changed only through ChangeState, which runs the state bookkeeping and raises
        /// StateChanged.
        /// </summary>
        [SerializeField] GameState currentState;
        [SerializeField] int coinCount;
        #endregion

        #region GamePlay Run time Var
        [Header("Gameplay runtime")]
        [SerializeField] float distanceCovered;
        [SerializeField] float highestDistanceCovered;
        /// <summary>
        /// The ball's world z position at the moment the best distance was set.
        /// </summary>
        [SerializeField] float highScorePosition;
        [SerializeField] int soundOn;
        [SerializeField] int musicOn;
        [SerializeField] int offlineMoney;
        /// <summary>
        /// Measured in whole minutes, because SetOfflineMoney compares it against SecondsPassed /
        /// 60.
        /// </summary>
        [SerializeField] int offlineEarningTimeThreshold;
        #endregion

        /// <summary>
        /// Runtime only and never saved. It is cleared whenever the state becomes None or Ready.
        /// </summary>
        [SerializeField] bool CarsBreak;

        #region Cosm Selected
        [Header("Cosm selected")]
        [SerializeField] int batSelected;
        [SerializeField] int ballSelected;
        [SerializeField] int villainSelected;
        [SerializeField] int friendSelected;
        /// <summary>
        /// One flag per character, 0 for locked and nonzero for unlocked. The inspector length
        /// decides how many keys, built as the key string plus the index, are read and written.
        /// </summary>
        [SerializeField] int[] friendUnlocked;
        [SerializeField] int[] villainUnlocked;

        /// <summary>
        /// Always set through SetTotalBallCount. SetOver makes it the overs count times six.
        /// </summary>
        [SerializeField] int TotalBallCount;

        #endregion

        #region Powerups
        [Header("Special Power Values")]
        [SerializeField] int ZoneSlow;
        [SerializeField] int CrazyBall;
        [SerializeField] int MagicalBat;
        [SerializeField] int NoBall;
        [SerializeField] bool NoAds;
        [SerializeField] int StarterPackSessionCount;
        [SerializeField] int StarterPackRoundCount;
        /// <summary>
        /// In-memory overs count, set by SetOver. The Bowling check uses it to spot a full set of
        /// balls.
        /// </summary>
        [SerializeField] int CurrentOvers;
        #endregion
        #region Properties for Reward Ad caps
        /// <summary>
        /// The three cap counters have no cached field. Each get and set goes straight to
        /// EncryptedPrefs, and CanViewAd and ResetSaves reset them to 1.
        /// </summary>
        public int Over_Ad_Cap_value
        {
            get
            {
                return EncryptedPrefs.GetInt("Over_Cap");
            }
            set
            {
                EncryptedPrefs.SetInt("Over_Cap", value);
            }
        }

        public int Reward_double_Cap_value
        {
            get
            {
                return EncryptedPrefs.GetInt("Reward_Double_Cap");

            }
            set
            {
                EncryptedPrefs.SetInt("Reward_Double_Cap", value);

            }
        }

        public int Free_Gems_Store_Cap_value
        {
            get
            {
                return EncryptedPrefs.GetInt("Free_Gems_Store_Cap");

            }
            set
            {
                EncryptedPrefs.SetInt("Free_Gems_Store_Cap", value);
            }
        }

        #endregion

        [Header("For Tutorial Screens")]
        [SerializeField] int CurrentTutorialNumber;

        /// <summary>
        /// Not saved. It is set when a GameOver beats the best distance and cleared on None or
        /// Ready.
        /// </summary>
        bool isHighScore;

        #region public methods
        /// <summary>
        /// Decides whether a rewarded ad of the given kind may still be shown today. It compares
        /// the stored "CurrentDateCap" with today's date. On the same day, the matching counter
        /// must not exceed its remote per-day limit. On a new day, it resets the shared date and
        /// counters and allows the ad. Init creates the date key on its first call, so the Parse
        /// calls here have a value to read.
        /// </summary>
        public bool CanViewAd(CapVariable variable)
        {
            switch (variable)
            {


                case CapVariable.Free_Gems_Store:

                    // Both sides are midnight dates, so only the calendar day matters, not the
                    // time of day.
                    if (System.DateTime.Now.Date == DateTime.Parse(EncryptedPrefs.GetString("CurrentDateCap")))
                    {
                        // The test is strictly greater than, so a counter equal to the limit still
                        // passes. With a limit of 3, counters 1 to 3 allow the ad and 4 blocks it.
                        if (Free_Gems_Store_Cap_value > Data.Instance.remoteData.Free_Diamond_Per_Day)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {

                        // A new day resets the shared date and all three counters to 1, since
                        // every cap compares against the same date.
                        EncryptedPrefs.SetString("CurrentDateCap", System.DateTime.Now.Date.ToString());
                        Free_Gems_Store_Cap_value = Reward_double_Cap_value = Over_Ad_Cap_value = 1;
                        return true;

                    }
                case CapVariable.Reward_Double:
                    if (System.DateTime.Now.Date == DateTime.Parse(EncryptedPrefs.GetString("CurrentDateCap")))
                    {
                        if (Reward_double_Cap_value > Data.Instance.remoteData.Reward_Double_Count_Per_Day)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // All three caps share the single "CurrentDateCap" key, so a day rollover
                        // seen here resets their counters too.
                        EncryptedPrefs.SetString("CurrentDateCap", System.DateTime.Now.Date.ToString());
                        Free_Gems_Store_Cap_value = Reward_double_Cap_value = Over_Ad_Cap_value = 1;
                        return true;

                    }
                // Uses Add_Over_Per_Day as its limit. A rollover detected here also resets the
                // date and all three counters to 1.
                case CapVariable.Over_Ads:

                    if (System.DateTime.Now.Date == DateTime.Parse(EncryptedPrefs.GetString("CurrentDateCap")))
                    {
                        if (Over_Ad_Cap_value > Data.Instance.remoteData.Add_Over_Per_Day)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        EncryptedPrefs.SetString("CurrentDateCap", System.DateTime.Now.Date.ToString());
                        Free_Gems_Store_Cap_value = Reward_double_Cap_value = Over_Ad_Cap_value = 1;
                        return true;

                    }
                default:
                    // Any CapVariable without a case here is never allowed.
                    return false;

            }
        }

        /// <summary>
        /// Sets every friend and villain flag key to 1, then reloads both arrays so the in-memory
        /// flags match.
        /// </summary>
        [EasyButtons.Button(mode: EasyButtons.ButtonMode.AlwaysEnabled)]
        public void UnlockAll()
        {
            for (int i = 0; i < friendUnlocked.Length; i++)
            {
                EncryptedPrefs.SetInt(friendUnlockedString + i.ToString(), 1);
            }

            for (int i = 0; i < villainUnlocked.Length; i++)
            {
                EncryptedPrefs.SetInt(villainUnlockedString + i.ToString(), 1);
            }
            SetUnlockedCharacters();
        }

        public int GetStarterPackSessionCount()
        {
            return StarterPackSessionCount;
        }

        /// <summary>
        /// The session count is written to prefs immediately, as is the round count in
        /// SetStarterPackRoundsCount.
        /// </summary>
        public void SetStarterPackSessionCount(int val)
        {
            StarterPackSessionCount = val;
            EncryptedPrefs.SetInt("StarterPackSessionCount", StarterPackSessionCount);
        }

        public int GetStarterPackRoundsCount()
        {
            return StarterPackRoundCount;
        }
        public void SetStarterPackRoundsCount(int val)
        {
            StarterPackRoundCount = val;
            EncryptedPrefs.SetInt("StarterPackRoundCount", StarterPackRoundCount);
        }
        /// <summary>
        /// Returns the pref key name for sound, not its on/off value, which GetSound returns.
        /// GetMusicKey works the same way for music.
        /// </summary>
        public string GetSoundKey()
        {
            return soundString;
        }

        public string GetMusicKey()
        {
            return musicString;
        }

        /// <summary>
        /// Restores a fresh-install state. It deletes the saved keys, sets the in-memory fields to
        /// defaults, relocks characters except index 0, zeroes the power-ups, resets overs and
        /// balls, marks the next run as a first run, and clears the challenge data.
        /// </summary>
        [EasyButtons.Button(mode: EasyButtons.ButtonMode.AlwaysEnabled)]
        public void ResetSaves()
        {
            // Deleting the date makes the next CanViewAd Parse depend on Init recreating it first.
            // The counters are set to 1 straight away.
            EncryptedPrefs.DeleteKey("CurrentDateCap");
            Reward_double_Cap_value = 1;
            Over_Ad_Cap_value = 1;
            Free_Gems_Store_Cap_value = 1;

            EncryptedPrefs.DeleteKey(totalCashString);
            EncryptedPrefs.DeleteKey(playerLevelString);
            EncryptedPrefs.DeleteKey(highestDistanceCoveredString);
            EncryptedPrefs.DeleteKey(coinCountString);

            EncryptedPrefs.DeleteKey(batSelectedString);
            EncryptedPrefs.DeleteKey(ballSelectedString);
            EncryptedPrefs.DeleteKey(villainSelectedString);
            EncryptedPrefs.DeleteKey(friendSelectedString);

            EncryptedPrefs.DeleteKey(highScorePositionString);
            EncryptedPrefs.DeleteKey(soundString);
            EncryptedPrefs.DeleteKey(musicString);
            EncryptedPrefs.DeleteKey(wicketCountString);
            EncryptedPrefs.DeleteKey("sysString");
            // This key is set to 0 rather than deleted.
            EncryptedPrefs.SetInt("LaunchedFirst", 0);
            EncryptedPrefs.DeleteKey("CurrentGameOver");

            earnedMoney = 0;
            lastTotalCash = 0;
            // The cash key was deleted above, so the next Init loads remoteData.defaultCoins, not
            // this 100.
            totalCash = 100;
            playerLevel = 1;

            offlineMoney = 0;
            offlineEarningTimeThreshold = 1;

            // Assumes the first four upgrades. Each loses its saved key and returns to level 1.
            for (int i = 0; i < 4; i++)
            {
                EncryptedPrefs.DeleteKey(upgradeLevelString[i]);
                upgradeLevel[i] = 1;
            }

            coinCount = 0;

            distanceCovered = 0;
            highestDistanceCovered = 0;
            highScorePosition = 0;
            soundOn = 1;
            musicOn = 1;
            currentState = GameState.None;

            friendSelected = 0;
            villainSelected = 0;
            batSelected = 0;
            ballSelected = 0;
            // All flags are zeroed first, then index 0 of each list is unlocked again. The first
            // friend and villain always stay available.
            for (int i = 0; i < friendUnlocked.Length; i++)
            {
                EncryptedPrefs.SetInt(friendUnlockedString + i.ToString(), 0);
            }

            for (int i = 0; i < villainUnlocked.Length; i++)
            {
                EncryptedPrefs.SetInt(villainUnlockedString + i.ToString(), 0);
            }
            UnlockFriend(0);
            UnlockVillain(0);
            SetUnlockedCharacters();

            SetSpecialPower(SpecialPowerType.CrazyBall, 0);
            SetSpecialPower(SpecialPowerType.NoBall, 0);
            SetSpecialPower(SpecialPowerType.MagicalBat, 0);
            SetSpecialPower(SpecialPowerType.ZoneSlow, 0);
            SetSpecialPower(SpecialPowerType.NoAds, 0);



            // Sets a 12-ball total and count. SetOver(2) then reapplies the same 12 and persists 2
            // overs.
            SetTotalBallCount(12);
            SetBallCount(12);
            SetOver(2);


            EncryptedPrefs.DeleteKey("HasAcceptedTerms");
            EncryptedPrefs.DeleteKey("DontShowMe");
            EncryptedPrefs.DeleteKey("FBLoggedIn");
            EncryptedPrefs.DeleteKey("FirstLaunched");
            EncryptedPrefs.DeleteKey("IsBatSwingShown");
            EncryptedPrefs.DeleteKey("IsPerfectSwingShown");
            EncryptedPrefs.DeleteKey("IsBounceShown");
            EncryptedPrefs.DeleteKey("IsBatShopShown");
            EncryptedPrefs.DeleteKey("IsBallShopShown");
            EncryptedPrefs.DeleteKey("IsUpgradeShown");
            EncryptedPrefs.DeleteKey("IsNoEnoughShown");
            EncryptedPrefs.DeleteKey("ResetData");
            EncryptedPrefs.DeleteKey("StarterPackPurchased");
            EncryptedPrefs.DeleteKey("StarterPackRoundCount");
            EncryptedPrefs.DeleteKey("StarterPackSessionCount");
            EncryptedPrefs.DeleteKey("StarterPackPurchased");
            // Writes FirstRun = 1 so the next Init takes the first-run branch and uses the remote
            // default overs.
            setFirstRunStatus(1);
            SetCurrentTutorialNumber(0);


            //For featured challenges
            _ChallengeData.ClearChallenges();
            _GameDatabase.ResetChallengeData();
        }
        /// <summary>
        /// Saves the overs count and makes the ball total six times that. For example, 3 overs
        /// gives 18 balls. Reducing the overs lowers a current count above the new total; raising
        /// them keeps the count unchanged.
        /// </summary>
        public void SetOver(int over)
        {
            EncryptedPrefs.SetInt("CurrentGameOver", over);
            CurrentOvers = over;
            SetTotalBallCount(over * 6);
            // Fewer overs also clamp a ball count above the new total.
            SetBallCount(GetBallCount());
        }

        /// <summary>
        /// Reads the saved pref rather than CurrentOvers, so it reflects the last SetOver call even
        /// before Init.
        /// </summary>
        public int GetCurrentOver()
        {
            return EncryptedPrefs.GetInt("CurrentGameOver");
        }


        /// <summary>
        /// Loads saved values into the fields and must run before the getters are used. The remote
        /// defaults in Data.Instance must already be available. Order matters here: BallCount is
        /// loaded raw before SetOver, and the unlock arrays are read before index 0 is forced
        /// unlocked.
        /// </summary>
        [EasyButtons.Button(mode: EasyButtons.ButtonMode.AlwaysEnabled)]
        public void Init()
        {
            // A missing "FirstRun" key defaults to 1, so a fresh install counts as a first run.
            if (EncryptedPrefs.GetInt("FirstRun", 1) == 0)
            {
                isFirstRun = false;
            }
            else
            {
                isFirstRun = true;
            }

            // Creates the cap date only when it is absent, so an existing day is kept across
            // launches.
            if (!EncryptedPrefs.HasKey("CurrentDateCap"))
            {
                EncryptedPrefs.SetString("CurrentDateCap", System.DateTime.Now.Date.ToString());
            }

            // Has an effect only if the state is not already None. In that case it resets earned
            // money, the high-score flag and CarsBreak, and raises StateChanged.
            ChangeState(GameState.None);

            // A player with no saved balance starts with the remote defaultCoins.
            totalCash = EncryptedPrefs.GetInt(totalCashString, Data.Instance.remoteData.defaultCoins);
            playerLevel = EncryptedPrefs.GetInt(playerLevelString, 1);
            highestDistanceCovered = EncryptedPrefs.GetInt(highestDistanceCoveredString, 0);

            coinCount = EncryptedPrefs.GetInt(coinCountString, 0);
            batSelected = EncryptedPrefs.GetInt(batSelectedString, 0);
            ballSelected = EncryptedPrefs.GetInt(ballSelectedString, 0);
            friendSelected = EncryptedPrefs.GetInt(friendSelectedString, 0);
            villainSelected = EncryptedPrefs.GetInt(villainSelectedString, 0);
            highScorePosition = EncryptedPrefs.GetFloat(highScorePositionString, 0);
            soundOn = EncryptedPrefs.GetInt(soundString, 1);
            musicOn = EncryptedPrefs.GetInt(musicString, 1);
            // Loaded before SetOver below, which clamps a saved count above the new total.
            BallCount = EncryptedPrefs.GetInt(wicketCountString);
            StarterPackSessionCount = EncryptedPrefs.GetInt("StarterPackSessionCount");
            StarterPackRoundCount = EncryptedPrefs.GetInt("StarterPackRoundCount");
            // Per-round values start at zero, and lastTotalCash equals the loaded balance.
            SetDistanceCovered(0);
            SetEarnedMoney(0);
            SetLastTotalCash(GetTotalCash());


            for (int i = 0; i < 4; i++)
            {
                upgradeLevel[i] = EncryptedPrefs.GetInt(upgradeLevelString[i], 1);
            }
            SetUnlockedCharacters();

            // Friend and villain 0 are saved as unlocked on every launch, and each call reloads
            // the arrays.
            UnlockFriend(0);
            UnlockVillain(0);

            ZoneSlow = EncryptedPrefs.GetInt("ZoneSlowPower");
            MagicalBat = EncryptedPrefs.GetInt("MagicalBatPower");
            CrazyBall = EncryptedPrefs.GetInt("CrazyBallPower");
            NoBall = EncryptedPrefs.GetInt("NoBallPower");

            // Any nonzero stored value counts as ads removed.
            if (EncryptedPrefs.GetInt("NoAds") == 0)
            {
                NoAds = false;
            }
            else
            {
                NoAds = true;
            }
            CurrentTutorialNumber = EncryptedPrefs.GetInt("CurrentTutorialNumber");

            // A returning player keeps the saved overs. SetOver recomputes the total and clamps
            // the loaded BallCount.
            if (getFirstRunStatus() == false)
            {
                SetOver(EncryptedPrefs.GetInt("CurrentGameOver"));
            }
            else
            {
                // A missing or non-positive remote default falls back to 2 overs and is written
                // back into remoteData.
                if (Data.Instance.remoteData.DefaultGameOvers <= 0)
                {
                    Data.Instance.remoteData.DefaultGameOvers = 2;
                    SetOver(2);
                    return;
                }
                SetOver(Data.Instance.remoteData.DefaultGameOvers);
            }
        }

        /// <summary>
        /// Saves the total and raises BallCountChanged, but leaves BallCount as it is. SetOver does
        /// the clamping.
        /// </summary>
        public void SetTotalBallCount(int Count)
        {
            TotalBallCount = Count;
            EncryptedPrefs.SetInt("TotalBallCount", Count);
            GameEvents.BallCountChanged();
        }
        public int GetTotalBallCount()
        {
            return TotalBallCount;
        }


        /// <summary>
        /// Copies every flag key into both arrays, with 0 for a missing key. Call it after writing
        /// flags directly so the arrays match.
        /// </summary>
        public void SetUnlockedCharacters()
        {
            for (int i = 0; i < friendUnlocked.Length; i++)
            {
                friendUnlocked[i] = EncryptedPrefs.GetInt(friendUnlockedString + i.ToString(), 0);
            }

            for (int i = 0; i < villainUnlocked.Length; i++)
            {
                villainUnlocked[i] = EncryptedPrefs.GetInt(villainUnlockedString + i.ToString(), 0);
            }
        }

        /// <summary>
        /// Saves the flag, then reloads both arrays. UnlockVillain works the same way for villains.
        /// </summary>
        public void UnlockFriend(int index)
        {
            EncryptedPrefs.SetInt(friendUnlockedString + index.ToString(), 1);
            SetUnlockedCharacters();
        }

        public void UnlockVillain(int index)
        {
            EncryptedPrefs.SetInt(villainUnlockedString + index.ToString(), 1);
            SetUnlockedCharacters();
        }

        public int GetOfflineEarningTimeThreshold()
        {
            return offlineEarningTimeThreshold;
        }

        public void SetOfflineMoney()
        {
            // SecondsPassed is divided as an integer, so only whole minutes count. For example,
            // 600 s gives 10 minutes; at Offline level 2 that pays (int)(10 * 9.4736 * 2) = 189.
            // Below the threshold, offlineMoney keeps its previous value.
            if (TimeManager.Instance.SecondsPassed / 60 >= GetOfflineEarningTimeThreshold())
            {
                offlineMoney = (int)((TimeManager.Instance.SecondsPassed / 60) * (9.4736f) * (GetUpgradeLevel(Upgrade.Offline)));
            }
        }

        public int GetOfflineMoney()
        {
            return offlineMoney;
        }

        public void SetInitialBalls()
        {
            // Grants one ball per full 120 seconds passed. For example, 500 s gives 4.
            // SetBallCount clamps the result to TotalBallCount.
            int ballstoGive = TimeManager.Instance.SecondsPassed / 120;
            SetBallCount(GetBallCount() + ballstoGive);
            Debug.Log("Passed :" + ballstoGive);
            Debug.Log(GetBallCount());
        }


        public int GetCurrentTutorialNumber()
        {
            return CurrentTutorialNumber;
        }
        public void SetCurrentTutorialNumber(int val)
        {
            CurrentTutorialNumber = val;
            EncryptedPrefs.SetInt("CurrentTutorialNumber", val);
        }

        [EasyButtons.Button(mode: EasyButtons.ButtonMode.AlwaysEnabled)]
        public int GetDistanceForLevel()
        {
            if (playerLevel == 1) return 300;
            if (playerLevel == 2) return 500;
            return (playerLevel - 2) * 1000;
        }

        public void SetCarBreaks(bool setval)
        {
            CarsBreak = setval;
        }

        public bool IsCarsBreak()
        {
            return CarsBreak;
        }

        /// <summary>
        /// Only 1 sets isFirstRun; any other value clears it. The raw value is saved either way.
        /// </summary>
        public void setFirstRunStatus(int status = 0)
        {
            if (status == 1)
                isFirstRun = true;
            else
                isFirstRun = false;

            EncryptedPrefs.SetInt("FirstRun", status);
        }

        public bool getFirstRunStatus()
        {
            return isFirstRun;
        }

        /// <summary>
        /// Updates the field and its pref for the chosen power. A type not listed here changes
        /// nothing.
        /// </summary>
        public void SetSpecialPower(SpecialPowerType Powertype, int value)
        {
            switch (Powertype)
            {
                case SpecialPowerType.ZoneSlow:
                    ZoneSlow = value;
                    EncryptedPrefs.SetInt("ZoneSlowPower", value);
                    break;
                case SpecialPowerType.NoBall:
                    NoBall = value;
                    EncryptedPrefs.SetInt("NoBallPower", value);
                    break;
                case SpecialPowerType.MagicalBat:
                    MagicalBat = value;
                    EncryptedPrefs.SetInt("MagicalBatPower", value);
                    break;
                case SpecialPowerType.CrazyBall:
                    CrazyBall = value;
                    EncryptedPrefs.SetInt("CrazyBallPower", value);
                    break;
                case SpecialPowerType.NoAds:
                    // Only exactly 1 turns NoAds on. Any other value saves 0.
                    NoAds = value == 1 ? true : false;
                    if (NoAds)
                    {
                        EncryptedPrefs.SetInt("NoAds", 1);
                    }
                    else
                    {
                        EncryptedPrefs.SetInt("NoAds", 0);
                    }
                    break;
            }
        }

        public int GetSpecialPower(SpecialPowerType powerType)
        {
            switch (powerType)
            {
                case SpecialPowerType.ZoneSlow:
                    return ZoneSlow;
                case SpecialPowerType.NoBall:
                    return NoBall;
                case SpecialPowerType.MagicalBat:
                    return MagicalBat;
                case SpecialPowerType.CrazyBall:
                    return CrazyBall;
                case SpecialPowerType.NoAds:
                    return NoAds == true ? 1 : 0;
                default:
                    // -1 marks a power type that has no case here.
                    return -1;
            }
        }

        /// <summary>
        /// Bounce goes through Helper.Map with its level. Every other upgrade gives 1 + level *
        /// 0.1, so level 5 gives 1.5.
        /// </summary>
        public float GetUpgradeValue(Upgrade upgrade)
        {
            if (upgrade == Upgrade.Bounce)
                return Helper.Map(1, 100, 1, 100, GetUpgradeLevel(upgrade));
            else
                return (GetUpgradeLevel(upgrade) * 0.1f + 1);
        }

        /// <summary>
        /// Reads the same Bounce level, passing 50 and 1 as the last bounds to Helper.Map.
        /// </summary>
        public float GetMassValue()
        {
            return Helper.Map(1, 100, 50, 1, GetUpgradeLevel(Upgrade.Bounce));
        }

        /// <summary>
        /// Records the old balance in lastTotalCash before overwriting, so listeners to
        /// CashCountChanged can compare the two. DeductTotalCash and AddTotalCash both go through
        /// here.
        /// </summary>
        public void SetTotalCash(int cash)
        {
            SetLastTotalCash(totalCash);
            totalCash = cash;
            EncryptedPrefs.SetInt(totalCashString, totalCash);
            GameEvents.CashCountChanged();
        }

        public void DeductTotalCash(int deductionAmount)
        {
            SetTotalCash(GetTotalCash() - deductionAmount);
        }

        public void AddTotalCash(int addAmount)
        {
            SetTotalCash(GetTotalCash() + addAmount);
        }

        public void SetPlayerLevel(int level)
        {
            playerLevel = level;
            EncryptedPrefs.SetInt(playerLevelString, playerLevel);
        }

        public void SetUpgradeLevel(Upgrade upgrade, int level)
        {
            upgradeLevel[(int)upgrade] = level;
            EncryptedPrefs.SetInt(upgradeLevelString[(int)upgrade], upgradeLevel[(int)upgrade]);
        }

        public int GetTotalCash() { return totalCash; }

        public int GetLastTotalCash() { return lastTotalCash; }

        public void SetLastTotalCash(int val) { lastTotalCash = val; }

        public int GetCoinCount() { return coinCount; }

        /// <summary>
        /// Private so coin changes go through AddCoins or SubtractCoins, which also raise
        /// CoinCountChanged.
        /// </summary>
        void SetCoinCount(int val)
        {
            coinCount = val;
            EncryptedPrefs.SetInt(coinCountString, coinCount);
        }

        public void AddCoins(int val)
        {
            SetCoinCount(GetCoinCount() + val);
            GameEvents.CoinCountChanged();
        }

        public void SubtractCoins(int val)
        {
            SetCoinCount(GetCoinCount() - val);
            GameEvents.CoinCountChanged();
        }


        public int GetPlayerLevel() { return playerLevel; }

        public int GetUpgradeLevel(Upgrade upgrade) { return upgradeLevel[(int)upgrade]; }

        /// <summary>
        /// Starts at 200 and adds 20% for each level above 1, rounding every step. Level 2 costs
        /// 240, level 3 costs 288, and level 4 costs 288 + round(57.6) = 346.
        /// </summary>
        public int GetUpgradeCost(Upgrade upgrade)
        {
            int baseCost = 200;
            int upgradeLevel = GetUpgradeLevel(upgrade);
            if (upgradeLevel == 1) return baseCost;
            int cost = baseCost;
            for (int i = 1; i < upgradeLevel; i++)
            {
                cost = cost + Mathf.RoundToInt(cost * (0.2f));
            }

            return cost;
        }

        /// <summary>
        /// Ten percent per level, so level 3 shows 30.
        /// </summary>
        public int GetUpgradePercentage(Upgrade upgrade)
        {
            return GetUpgradeLevel(upgrade) * 10;
        }

        /// <summary>
        /// True when the balance covers the cost at the current level, including an exact match.
        /// </summary>
        public bool CanUpgrade(Upgrade upgrade)
        {
            if (GetTotalCash() < GetUpgradeCost(upgrade)) return false;
            return true;
        }

        /// <summary>
        /// A reward upgrade raises the level for free. A paid upgrade deducts the cost at the
        /// current level first, the same price CanUpgrade checked, then raises the level.
        /// </summary>
        public void ApplyUpgrade(Upgrade upgrade, bool isRewardUpgrade = false)
        {

            if (isRewardUpgrade == true)
            {
                SetUpgradeLevel(upgrade, GetUpgradeLevel(upgrade) + 1);
            }
            else
            {
                DeductTotalCash(GetUpgradeCost(upgrade));
                SetUpgradeLevel(upgrade, GetUpgradeLevel(upgrade) + 1);
            }
        }


        /// <summary>
        /// Does nothing when asked for the current state. Otherwise the data update runs before
        /// StateChanged, so listeners already see the new earnings, level and high score.
        /// </summary>
        [EasyButtons.Button(mode: EasyButtons.ButtonMode.AlwaysEnabled)]
        public void ChangeState(GameState toState)
        {
            if (currentState != toState)
            {
                currentState = toState;

                CheckForStateDataUpdate();
                GameEvents.StateChanged();
            }
        }

        /// <summary>
        /// Bookkeeping for the state just entered. Each state is tested separately, and Out has no
        /// work.
        /// </summary>
        void CheckForStateDataUpdate()
        {
            if (CurrentState() == GameState.GameOver)
            {
                // Earnings are set before the level rises. GetEarnedMoney applies the level when
                // read, so the bonus uses the new level.
                CalculateEarnings();
                CheckLevelIncrement();

                if (GetDistanceCovered() > GetHighestDistanceCovered())
                {
                    isHighScore = true;
                    SetHighestDistanceCovered(GetDistanceCovered());
                }
            }

            if (CurrentState() == GameState.None || CurrentState() == GameState.Ready)
            {
                SetEarnedMoney(0);
                isHighScore = false;
                SetCarBreaks(false);
            }

            if (CurrentState() == GameState.Out)
            {

            }

            if (CurrentState() == GameState.Bowling)
            {
                // The timer is reset only when the count is still the full overs times six, which
                // is the first ball of a full set. The count then drops by one and stops at 0.
                if (Data.Instance.sessionData.GetBallCount() == (CurrentOvers * 6))
                {
                    TimeManager.Instance.ResetTimer();
                }
                SetBallCount(GetBallCount() - 1);
            }

        }

        /// <summary>
        /// Stores the count without clamping to 0 or TotalBallCount, so a purchase can exceed the
        /// over total. The next SetOver, which Init calls, clamps it back.
        /// </summary>
        public void SetBallCountForIAP(int count)
        {
            BallCount = count;
            EncryptedPrefs.SetInt(wicketCountString, BallCount);
            GameEvents.BallCountChanged();
        }

        /// <summary>
        /// Clamps to the range 0 to TotalBallCount before saving. With a total of 12, a request of
        /// 15 stores 12 and -1 stores 0.
        /// </summary>
        public void SetBallCount(int count)
        {
            BallCount = count;
            if (BallCount < 0) BallCount = 0;
            if (BallCount > GetTotalBallCount()) BallCount = GetTotalBallCount();
            EncryptedPrefs.SetInt(wicketCountString, BallCount);
            GameEvents.BallCountChanged();
        }

        public int GetBallCount()
        {
            return BallCount;
        }

        /// <summary>
        /// Pays 0.9 per whole distance unit. For example, a distance of 1000 earns 900 before the
        /// level bonus.
        /// </summary>
        void CalculateEarnings()
        {
            SetEarnedMoney((int)(GetDistanceCovered() * (0.9f)));

        }

        public void SetDistanceCovered(float val) { distanceCovered = val; }

        /// <summary>
        /// Any nonzero flag counts as unlocked, and the index must be within the array.
        /// IsVillainUnlocked works the same way.
        /// </summary>
        public bool IsFriendUnlocked(int index)
        {
            if (friendUnlocked[index] == 0)
                return false;
            else
                return true;
        }

        public bool IsVillainUnlocked(int index)
        {
            if (villainUnlocked[index] == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Recurses until the distance no longer beats the next target, raising LevelUp once per
        /// level. A distance of 1200 at level 1 passes 300, 500 and 1000, ending at level 4 with
        /// three LevelUp events.
        /// </summary>
        public void CheckLevelIncrement()
        {

            if (GetDistanceCovered() > GetDistanceForLevel())
            {
                GameEvents.LevelUp();
                SetPlayerLevel(GetPlayerLevel() + 1);
                CheckLevelIncrement();
            }
        }

        public int GetDistanceCovered() { return (int)distanceCovered; }

        /// <summary>
        /// Also saves the ball's current z position, so Baller.Instance.Ball must exist when a high
        /// score is recorded. The distance is saved as an int.
        /// </summary>
        public void SetHighestDistanceCovered(float val)
        {
            highestDistanceCovered = val;
            highScorePosition = Baller.Instance.Ball.transform.position.z;

            EncryptedPrefs.SetInt(highestDistanceCoveredString, (int)highestDistanceCovered);
            EncryptedPrefs.SetFloat(highScorePositionString, highScorePosition);
        }

        public bool IsHighScore()
        {
            return isHighScore;
        }

        public float GetHighScorePosition() { return highScorePosition; }

        public int GetHighestDistanceCovered() { return (int)highestDistanceCovered; }

        public GameState CurrentState() { return currentState; }

        /// <summary>
        /// Adds 5% per level above 1. For example, 900 raw at level 3 gives 900 + 900 * 2 * 0.05 =
        /// 990, truncated to an int.
        /// </summary>
        public int GetEarnedMoney() { return (int)(earnedMoney + (earnedMoney * (GetPlayerLevel() - 1) * 0.05f)); }

        /// <summary>
        /// Half a unit per level above 1, so level 3 gives 1.0.
        /// </summary>
        public float GetLevelIncrementPerc() { return (GetPlayerLevel() - 1) * (0.5f); }

        public void SetEarnedMoney(int val) { earnedMoney = val; }

        public int GetSelectedBat() { return batSelected; }

        /// <summary>
        /// The selection setters save their index immediately. None of them checks that the item is
        /// unlocked or in range.
        /// </summary>
        public void SetSelectedBat(int index)
        {
            batSelected = index;
            EncryptedPrefs.SetInt(batSelectedString, batSelected);
        }

        public int GetSelectedBall() { return ballSelected; }

        public void SetSelectedBall(int index)
        {
            ballSelected = index;
            EncryptedPrefs.SetInt(ballSelectedString, ballSelected);
        }

        public int GetSelectedFriend() { return friendSelected; }

        public void SetSelectedFriend(int index)
        {
            friendSelected = index;
            EncryptedPrefs.SetInt(friendSelectedString, friendSelected);
        }

        /// <summary>
        /// Logs on every call before returning the selection.
        /// </summary>
        public int GetSelectedVillain()
        {
            Debug.Log("Check this stuff");
            return villainSelected;
        }

        public void SetSelectedVillain(int index)
        {
            villainSelected = index;
            EncryptedPrefs.SetInt(villainSelectedString, villainSelected);

            Debug.Log("Selected Villian:=====================================================" + EncryptedPrefs.GetInt(villainSelectedString));
        }

        /// <summary>
        /// Sound and music are stored as ints, with 1 meaning on by default in Init and ResetSaves.
        /// </summary>
        public int GetSound() { return soundOn; }

        public void SetSound(int val)
        {
            soundOn = val;
            EncryptedPrefs.SetInt(soundString, soundOn);
        }

        public int GetMusic() { return musicOn; }

        public void SetMusic(int val)
        {
            musicOn = val;
            EncryptedPrefs.SetInt(musicString, musicOn);
        }
        #endregion
    }
}
