/*
 * Runs a repeating countdown that adds one ball each time it runs out, and carries that countdown
 * across absences. When focus is lost, the current time and the seconds used in the current cycle
 * are saved. On Start and on regaining focus, the time away is measured, offline earnings may be
 * granted and the countdown is rebuilt. The ball count is then set either to a first-run default
 * or through SetInitialBalls. Update ticks the countdown once per second of scaled game time.
 */
using System;
using UISystem;
using UnityEngine;

namespace TeltaNex
{
    public class TimeManager : Singleton<TimeManager>
    {
        private DateTime currentDate;
        private DateTime oldDate;

        /// <summary>
        /// Length of one ball cycle in seconds, and every countdown formula below depends on it; a
        /// value of zero would make the integer modulo in the rebuild throw.
        /// </summary>
        public int maxTimeInSeconds = 120;
        public float maxTimeInMinutes;

        /// <summary>
        /// Whole seconds between the saved time and now. It keeps its last value when parsing
        /// fails, which is 0 if no parse has ever succeeded.
        /// </summary>
        [SerializeField]
        public int SecondsPassed
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds left until the next ball.
        /// </summary>
        public int secondCounter;

        /// <summary>
        /// Accumulates frame time until a full second has passed.
        /// </summary>
        private float timer;

        public override void Awake()
        {
            base.Awake();

        }

        void OnApplicationFocus(bool focusStatus)
        {
            Debug.Log(focusStatus);

            if (focusStatus == false)
            {
                // Saved as a string in the current culture's format and parsed back with that same
                // culture on return.
                EncryptedPrefs.SetString("sysString", DateTime.Now.ToString());
                // Stores how far into the cycle the countdown was: with a 120 s cycle and 30 s
                // left, 90 is saved.
                EncryptedPrefs.SetFloat("LastLeftTime", maxTimeInSeconds - secondCounter);

                Debug.Log(EncryptedPrefs.GetString("sysString") + " Stored");
            }
            else
            {

                try
                {

                    currentDate = DateTime.Now;
                    Debug.Log("#Current Time " + currentDate);
                    string sysString = EncryptedPrefs.GetString("sysString");
                    oldDate = DateTime.Parse(sysString);
                    Debug.Log("#Prev Time " + oldDate);
                    TimeSpan difference = currentDate.Subtract(oldDate);
                    print("Difference in seconds: " + difference.Seconds);
                    print("Difference in minutes: " + difference.Minutes);
                    print("Difference in hours: " + difference.Hours);
                    print("Difference in hours: " + difference.Days);

                    // The whole time away in seconds; offline earnings and the countdown below
                    // both depend on this value.
                    SecondsPassed = (int)difference.TotalSeconds;

                    if (EncryptedPrefs.GetInt("IsUpgradeShown") == 1)
                    {
                        // Integer division counts only whole minutes, so 179 seconds away counts
                        // as 2. Offline earnings apply only once the upgrade screen has been shown
                        // and this count reaches the threshold.
                        if ((SecondsPassed / 60) >= Singleton<Data>.Instance.sessionData.GetOfflineEarningTimeThreshold())
                        {
                            //CalculaTE OFFLINE EARNING
                                Data.Instance.sessionData.SetOfflineMoney();
                                ViewController.Instance.ShowPopup(PopupName.OfflineEarning);
                         }
                    }

                    Debug.Log("Difference :" + difference);
                }
                catch (Exception e)
                {
                    //Error initilaizing system time
                    currentDate = DateTime.Now;
                    // A missing or unreadable saved time skips the earnings check. SecondsPassed
                    // keeps its previous value, and the countdown is still rebuilt below.
                    oldDate = DateTime.Now;
                    Debug.Log(e.Message);
                }

                // This gives 2 for the default 120-second cycle.
                maxTimeInMinutes = maxTimeInSeconds / 60f;
                // Rebuilds the countdown from the stored elapsed seconds minus the away time left
                // over after the whole cycles SetInitialBalls pays for. With a 120 s cycle, 90
                // stored and 125 away, this is 120 - 90 - 5 = 25. It can go to zero or below, and
                // RunTimer then grants a ball on its next tick.
                secondCounter = maxTimeInSeconds - (int)EncryptedPrefs.GetFloat("LastLeftTime") - SecondsPassed % maxTimeInSeconds;
                Debug.Log("Last Value " + (int)EncryptedPrefs.GetFloat("LastLeftTime"));

                Debug.Log("Seconds Passed" + SecondsPassed + " : Modulated " + SecondsPassed % maxTimeInSeconds);

                Debug.Log("Game Status" + Data.Instance.sessionData.getFirstRunStatus());

                // On the first run the ball count is set outright to six per default game over
                // from remote data, regardless of time away; later runs leave it to
                // SetInitialBalls.
                if (Data.Instance.sessionData.getFirstRunStatus())
                {
                    Data.Instance.sessionData.SetBallCount(Data.Instance.remoteData.DefaultGameOvers * 6);
                }
                else
                {
                    Data.Instance.sessionData.SetInitialBalls();
                }
                Debug.Log("Setting Initial Balls");
            }
        }

        private void Update()
        {
            RunTimer();
        }

        void RunTimer()
        {
            // Scaled delta time, so this countdown stops while timeScale is zero, unlike the fade
            // in BlackFade.
            timer += Time.deltaTime;
            if (timer > 1)
            {
                // Resetting to zero instead of subtracting one drops the extra fraction, so each
                // tick spans a little more than one second.
                timer = 0;
                secondCounter--;

                // At zero or below, the cycle restarts at full length and exactly one ball is
                // added, even when the rebuilt counter was far below zero.
                if (secondCounter <= 0)
                {
                    secondCounter = maxTimeInSeconds;
                    Singleton<Data>.Instance.sessionData.SetBallCount(Singleton<Data>.Instance.sessionData.GetBallCount() + 1);
                }
            }
        }

        /// <summary>
        /// Starts a fresh full cycle and discards the elapsed part of the current one.
        /// </summary>
        public void ResetTimer()
        {
            secondCounter = maxTimeInSeconds;
        }

        /// <summary>
        /// Repeats the restore steps from regaining focus so the state is also rebuilt on launch; a
        /// change to one path needs the same change in the other.
        /// </summary>
        private void Start()
        {
            Debug.Log("Game Status" + Data.Instance.sessionData.getFirstRunStatus());

            try
            {
                currentDate = DateTime.Now;
                Debug.Log("#Current Time " + currentDate);
                string sysString = EncryptedPrefs.GetString("sysString");
                oldDate = DateTime.Parse(sysString);
                Debug.Log("#Prev Time " + oldDate);
                TimeSpan difference = currentDate.Subtract(oldDate);
                print("Difference in seconds: " + difference.Seconds);
                print("Difference in minutes: " + difference.Minutes);
                print("Difference in hours: " + difference.Hours);
                print("Difference in hours: " + difference.Days);

                SecondsPassed = (int)difference.TotalSeconds;

                if(EncryptedPrefs.GetInt("IsUpgradeShown") == 1)
                {
                    if((SecondsPassed / 60) >= Singleton<Data>.Instance.sessionData.GetOfflineEarningTimeThreshold())
                    {
                        //CalculaTE OFFLINE EARNING
                            Data.Instance.sessionData.SetOfflineMoney();
                            ViewController.Instance.ShowPopup(PopupName.OfflineEarning);
                    }
                }

                Debug.Log("Difference :" + difference);
            }
            catch (Exception e)
            {
                //Error initilaizing system time
                currentDate = DateTime.Now;
                oldDate = DateTime.Now;
                Debug.Log(e.Message);
            }

            maxTimeInMinutes = maxTimeInSeconds / 60f;
            secondCounter = maxTimeInSeconds - (int)EncryptedPrefs.GetFloat("LastLeftTime") - SecondsPassed % maxTimeInSeconds;
            Debug.Log("Last Value " + (int)EncryptedPrefs.GetFloat("LastLeftTime"));

            Debug.Log("Seconds Passed" + SecondsPassed + " : Modulated " + SecondsPassed % maxTimeInSeconds);

            if (Data.Instance.sessionData.getFirstRunStatus())
            {
                Data.Instance.sessionData.SetBallCount(Data.Instance.remoteData.DefaultGameOvers * 6);
            }
            else
            {
                Data.Instance.sessionData.SetInitialBalls();
            }
            Debug.Log("Setting Initial Balls");
        }
    }
}
