/*
 * Places the in-world distance markers as the game state changes. Ready hides the last run's
 * marker and line and puts the best-distance line and marker, with their label, at the stored
 * high-score z. GameOver starts two coroutines that drop the marker and stretch a dotted line at
 * the ball's position. The other methods play standalone particle effects on request.
 */
using System.Collections;
using UnityEngine;

namespace TeltaNex
{
    public class GameWorldEffects : Singleton<GameWorldEffects>
    {
        #region Variables
        public GameObject distanceMarker, highestDistanceMarker;
        public GameObject dottedLine, highestDottedLine;

        public ParticleSystem coinScatter, levelUp;
        public ParticleSystem  perfect;

        public ParticleSystem OnCharacterBuyEffect, OnClaimChallengeRewardEffect;

        public AnimationCurve markerCurve;

        #endregion

        #region MonoBehaviour API
        private void OnEnable()
        {
            GameEvents.OnStateChanged += OnStateChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnStateChanged -= OnStateChanged;
        }
        #endregion

        #region Custom
        public void OnStateChanged()
        {
            switch (Data.Instance.sessionData.CurrentState())
            {
                case GameState.Ready:
                    distanceMarker.SetActive(false);
                    dottedLine.SetActive(false);

                    // A position of 0 or less means no best distance yet, so the line is hidden,
                    // though the line and the marker are still moved below.
                    if (Data.Instance.sessionData.GetHighScorePosition() <= 0)
                        highestDottedLine.SetActive(false);
                    else
                        highestDottedLine.SetActive(true);

                    highestDottedLine.transform.position = new Vector3(0, 0.05f, Data.Instance.sessionData.GetHighScorePosition());

                    highestDistanceMarker.transform.position = new Vector3(2, 1.85f, Data.Instance.sessionData.GetHighScorePosition());

                    // The label is the TextMesh on the marker's first child.
                    highestDistanceMarker.transform.GetChild(0).GetComponent<TextMesh>().text = Data.Instance.sessionData.GetHighestDistanceCovered().ToString() + "\n Meters";
                    break;

                // ScaleDottedLine starts first and runs until its first yield, so it activates
                // distanceMarker before MoveMarker moves it.
                case GameState.GameOver:
                    // Move the dotted line
                    StartCoroutine(ScaleDottedLine());
                    // Move the marker
                    StartCoroutine(MoveMarker());
                    // The label is written at once, before the marker has finished dropping.
                    distanceMarker.transform.GetChild(0).GetComponent<TextMesh>().text = Data.Instance.sessionData.GetDistanceCovered().ToString() + "\n Meters";
                    break;
            }
        }

        IEnumerator MoveMarker()
        {
            float elapsed = 0;
            float duration = .5f;

            // The second child shows only on a new high score.
            distanceMarker.transform.GetChild(1).gameObject.SetActive(Data.Instance.sessionData.IsHighScore());
            while (elapsed < duration)
            {
                // Endpoints are re-read from the ball each frame, and markerCurve shapes the drop
                // from 15 to 1.45 above it; at elapsed 0.25 the curve is sampled at 0.5.
                distanceMarker.transform.position = Vector3.Lerp(new Vector3(Baller.Instance.Ball.transform.position.x + 2,
                    Baller.Instance.Ball.transform.position.y + 15, Baller.Instance.Ball.transform.position.z),
                    new Vector3(Baller.Instance.Ball.transform.position.x + 2, Baller.Instance.Ball.transform.position.y + 1.45f, Baller.Instance.Ball.transform.position.z),
                    markerCurve.Evaluate(elapsed / duration));

                elapsed += Time.deltaTime;
                yield return null;
            }
            yield return null;
        }
        IEnumerator ScaleDottedLine()
        {
            float elapsed = 0;
            float duration = .3f;
            distanceMarker.SetActive(true);
            dottedLine.SetActive(true);
            // The line starts with zero z scale at x 0, 0.22 below the ball, and grows to full
            // length over 0.3.
            dottedLine.transform.localScale = new Vector3(1, 1, 0);
            dottedLine.transform.position = new Vector3(0, Baller.Instance.Ball.transform.position.y  - 0.22f, Baller.Instance.Ball.transform.position.z);

            while (elapsed < duration)
            {
                dottedLine.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 0), new Vector3(1, 1, 1), elapsed / duration);
                elapsed += Time.deltaTime;
                yield return null;
            }
            // Snaps to full scale because the loop stops before t reaches 1.
            dottedLine.transform.localScale = Vector3.one;

            yield return null;
        }

        public void CoinScatter(bool isDouble)
        {
            if (isDouble)
            {
                // A double scatter sits at ground height and a single one at 1.31, both at z 5.
                coinScatter.transform.position = new Vector3(0, 0, 5);
            }
            else
            {
                coinScatter.transform.position = new Vector3(0, 1.31f, 5);
            }
            coinScatter.Play();
        }

        public void LevelUp()
        {
            levelUp.transform.position = new Vector3(0, 0, 5);
            levelUp.Play();
        }

        public void Perfect()
        {
        }

        public void CharacterBuyEffect()
        {
            OnCharacterBuyEffect.Play();
        }

        public void ClaimRewardEffect()
        {
            OnClaimChallengeRewardEffect.Play();
        }

        #endregion
    }
}
