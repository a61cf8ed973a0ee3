using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UISystem;

namespace TeltaNex
{
    /// <summary>
    /// Keeps three current challenges drawn from the GameDatabase, advances them as the game
    /// reports events, runs the main challenge that unlocks balls, and replaces a claimed
    /// challenge once its wait has passed.
    /// </summary>
    public class ChallengesHandler : Singleton<ChallengesHandler>
    {
        public ChallengeData allchallengeData;
        public GameDatabase gameDatabase;

        int ChallengeCount = 3;

        /// <summary>
        /// Stopwatch texts handed to SetText, refreshed once a second while they exist.
        /// </summary>
        Dictionary<Text, Challenge> timerTexts = new Dictionary<Text, Challenge>();
        float refreshTimer;

        public override void Awake()
        {
            base.Awake();
            // The saved challenges are loaded when the game starts, before any Start or popup
            // reads them.
            allchallengeData.LoadChallengeData();
        }

        private void Start()
        {
            RefreshChallenges();
        }

        private void Update()
        {
            // The count is also checked every frame, so challenges cleared by a reset of the
            // saves are drawn again at once.
            if (allchallengeData.challenegeData.currentChallenges.Count < ChallengeCount)
            {
                RefreshChallenges();
            }

            refreshTimer -= Time.unscaledDeltaTime;
            if (refreshTimer > 0)
            {
                return;
            }
            refreshTimer = 1f;

            RefreshChallenges();

            List<Text> texts = new List<Text>(timerTexts.Keys);
            foreach (Text t in texts)
            {
                if (t == null)
                {
                    timerTexts.Remove(t);
                }
                else
                {
                    WriteTimeLeft(timerTexts[t], t);
                }
            }
        }

        /// <summary>
        /// Advances every open challenge of this type; one that reaches its amount is completed,
        /// which lights the main menu's marker.
        /// </summary>
        public void OnChallenegeConditionTriggered(TypeOfAchievement type)
        {
            bool changed = false;
            bool completed = false;
            foreach (Challenge c in allchallengeData.challenegeData.currentChallenges)
            {
                if (c.obstacles != type || c.isCompleted)
                {
                    continue;
                }

                c.progressValue++;
                changed = true;
                if (c.progressValue >= c.amount)
                {
                    c.progressValue = c.amount;
                    c.isCompleted = true;
                    completed = true;
                }
            }

            if (changed)
            {
                allchallengeData.SaveCurrentChallengeData();
            }
            if (completed)
            {
                GameEvents.ChallengeComplete();
            }
        }

        /// <summary>
        /// Called when a challenge's reward is claimed: advances the main challenge, and at its
        /// amount unlocks the next ball and starts the main challenge again.
        /// </summary>
        public void ChallengeCompleted()
        {
            ChallengeSaveData data = allchallengeData.challenegeData;
            data.Mainchallenege.progressValue++;
            if (data.Mainchallenege.progressValue >= data.Mainchallenege.amount)
            {
                data.BallUnlockIndex++;
                data.Mainchallenege.progressValue = 0;
            }
            allchallengeData.SaveCurrentChallengeData();
        }

        /// <summary>
        /// Writes the time left until a claimed challenge is replaced, and keeps the text up to
        /// date while it exists.
        /// </summary>
        public void SetText(Challenge challenge, Text text)
        {
            timerTexts[text] = challenge;
            WriteTimeLeft(challenge, text);
        }

        void WriteTimeLeft(Challenge challenge, Text text)
        {
            if (!challenge.isRewardCollected)
            {
                text.text = string.Empty;
                return;
            }

            // Whole seconds rounded up, so a new claim reads e.g. 01:00:00 and 00:00:00 means due.
            int seconds = (int)Math.Ceiling(TimeLeft(challenge).TotalSeconds);
            if (seconds < 0)
            {
                seconds = 0;
            }
            text.text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        static TimeSpan TimeLeft(Challenge challenge)
        {
            DateTime target;
            // targetTime is written with DateTime.ToString() in the local culture, so it is read
            // back the same way.
            if (string.IsNullOrEmpty(challenge.targetTime) || !DateTime.TryParse(challenge.targetTime, out target))
            {
                return TimeSpan.Zero;
            }
            return target - DateTime.Now;
        }

        /// <summary>
        /// Replaces every claimed challenge whose time has passed and fills the list up to three.
        /// The open challenge lists are rebuilt when anything changed.
        /// </summary>
        void RefreshChallenges()
        {
            List<Challenge> current = allchallengeData.challenegeData.currentChallenges;
            bool changed = false;

            for (int i = 0; i < current.Count; i++)
            {
                if (current[i].isCompleted && current[i].isRewardCollected && TimeLeft(current[i]) <= TimeSpan.Zero)
                {
                    current.RemoveAt(i);
                    Challenge next = DrawChallenge();
                    if (next != null)
                    {
                        current.Insert(i, next);
                    }
                    else
                    {
                        i--;
                    }
                    changed = true;
                }
            }

            while (current.Count < ChallengeCount)
            {
                Challenge next = DrawChallenge();
                if (next == null)
                {
                    break;
                }
                current.Add(next);
                changed = true;
            }

            if (changed)
            {
                allchallengeData.SaveCurrentChallengeData();
                RefreshOpenLists();
            }
        }

        /// <summary>
        /// A fresh copy of a random database challenge, preferring a kind that no current
        /// challenge has.
        /// </summary>
        Challenge DrawChallenge()
        {
            if (gameDatabase.challenges.Count == 0)
            {
                return null;
            }

            List<Challenge> candidates = new List<Challenge>();
            foreach (Challenge c in gameDatabase.challenges)
            {
                if (!allchallengeData.challenegeData.currentChallenges.Exists(x => x.obstacles == c.obstacles))
                {
                    candidates.Add(c);
                }
            }
            if (candidates.Count == 0)
            {
                candidates.AddRange(gameDatabase.challenges);
            }

            Challenge template = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            Challenge challenge = new Challenge();
            challenge.obstacles = template.obstacles;
            challenge.amount = template.amount;
            challenge.rewardDiamond = template.rewardDiamond;
            challenge.rewardTrophies = template.rewardTrophies;
            challenge.progressValue = 0;
            challenge.isCompleted = false;
            challenge.isRewardCollected = false;
            challenge.targetTime = string.Empty;
            return challenge;
        }

        void RefreshOpenLists()
        {
            PopupsChallenges challenges = ViewController.Instance.GetPopup<PopupsChallenges>(PopupName.Challenges);
            if (challenges != null && challenges.isActive && challenges.Items != null)
            {
                challenges.PopulateChallenegesList();
            }

            PopupGameOver gameOver = ViewController.Instance.GetPopup<PopupGameOver>(PopupName.GameOver);
            if (gameOver != null && gameOver.isActive && gameOver.Items != null)
            {
                gameOver.PopulateChallenegesList();
            }
        }
    }
}
