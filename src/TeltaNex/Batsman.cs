/*
 * Turns the player's taps into deliveries and bounces. In Ready a tap either closes an open
 * upgrade panel or starts a delivery: the shot is graded Perfect, Better or Good from the
 * speedometer direction, the state moves to Bowling and Baller.DoBowling runs. In Gameplay each
 * frame records distance, and while BallScript.CanBounce holds and TapCount remains a tap spends
 * one on Baller.DoBounce. It also keeps one BatsmanControlling active for the selected friend and
 * passes shot and bat-model calls to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UISystem;

namespace TeltaNex
{
    //This is the class responsible for managing Batsman
    public class Batsman : Singleton<Batsman>
    {
        /// <summary>
        /// Indexed by (int)Character from the selected friend.
        /// </summary>
        public BatsmanControlling[] BatsmanObject;
        public GameObject[] batPrefabs;
        public Shot currentShot;
        /// <summary>
        /// Bounce taps left in the current delivery; set to 3 when a delivery starts, and also
        /// scales each bounce's force.
        /// </summary>
        public int TapCount = 3;
        public int shotCount;
        public PopupMessage MessagePopup;
        /// <summary>
        /// Read from session data on each access, so a new selection is seen at once.
        /// </summary>
        public Character currentBatsman
        {
            get
            {
                return (Character)Data.Instance.sessionData.GetSelectedFriend();
            }
        }
        public ModuleUpgrade moduleUpgrade;
        public bool isLaunched;

        private void Start()
        {


            EnableBatsman();
            DoEntry();
            shotCount = 0;
            // Requires the main menu screen to exist so the upgrade panel can be checked on taps.
            moduleUpgrade = (ModuleUpgrade)ViewController.Instance.GetScreen<ScreenMainMenu>(ScreenName.Main).upgrades;

        }

        public void DoEntry()
        {
            BatsmanObject[(int)currentBatsman].DoEntry();
        }
        public void EnableBatsman()
        {
            // An in-range selection switches every batsman off and the chosen one on. On the first
            // call the others are moved onto this object's position; on later calls the chosen one
            // is sent to idle.
            if (Data.Instance.sessionData.GetSelectedFriend() < BatsmanObject.Length)
            {
                Debug.Log("current: " + currentBatsman);
                foreach (BatsmanControlling batsman in BatsmanObject)
                {
                    batsman.gameObject.SetActive(false);
                }
                BatsmanObject[(int)currentBatsman].gameObject.SetActive(true);

                if (isLaunched)
                {
                    BatsmanObject[(int)currentBatsman].transform.GetComponent<Animator>().SetBool("GoToIdle", true);
                }
                if (!isLaunched)
                {
                    for (int i = 0; i < BatsmanObject.Length; i++)
                    {
                        if (i != (int)currentBatsman)
                        {
                            BatsmanObject[i].transform.position = transform.position;
                        }
                    }
                }
                isLaunched = true;
            }
            else
            {
                // An out-of-range selection is stored as the last available batsman, then shown
                // the same way.
                Data.Instance.sessionData.SetSelectedFriend(BatsmanObject.Length - 1);
                foreach (BatsmanControlling batsman in BatsmanObject)
                {
                    batsman.gameObject.SetActive(false);
                }
                BatsmanObject[(int)currentBatsman].gameObject.SetActive(true);
                if (isLaunched)
                {
                    BatsmanObject[(int)currentBatsman].transform.GetComponent<Animator>().SetBool("GoToIdle", true);
                }
                isLaunched = true;
                Debug.Log("Player not available.");
            }
        }

        /// <summary>
        /// True when any UI element lies under the mouse position; every hit counts, whatever its
        /// kind.
        /// </summary>
        private bool IsPointerOverUIObject()
        {
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }
        public void Update()
        {
            //Don't proceed if game needs permission to proceed (Tutorials etc..)
            if (Data.Instance.sessionData.CurrentState() != GameState.Gameplay
             && IsPointerOverUIObject()
              )
            {
                return;

            }



            // Needs a press, Ready state, at least one ball, and no UI under the pointer.
            if (Input.GetMouseButtonDown(0) && Data.Instance.sessionData.CurrentState() == GameState.Ready && Data.Instance.sessionData.GetBallCount() > 0 && !IsPointerOverUIObject())
            {
                // While the upgrade panel is open, the tap only closes it and no delivery starts.
                if (moduleUpgrade.isModuleActive)
                {
                    if (moduleUpgrade.activeUpgradeUI != null)
                    {
                        moduleUpgrade.activeUpgradeUI.ToggleActivation(false);
                    }
                    moduleUpgrade.isModuleActive = false;
                }
                else
                {
                    // One ZoneSlow charge is spent on each delivery while any remain.
                    if (Data.Instance.sessionData.GetSpecialPower(SpecialPowerType.ZoneSlow) > 0)
                    {
                        Data.Instance.sessionData.SetSpecialPower(SpecialPowerType.ZoneSlow, Data.Instance.sessionData.GetSpecialPower(SpecialPowerType.ZoneSlow) - 1);
                    }
                    BallScript.Instance.CanBounce = false;
                    TapCount = 3;
                    SpeedometerHandler.Instance.DoArrowEffectOnSelect();
                    AudioManager.Instance.PlayClip(ClipType.TabClick);
                    Data.Instance.sessionData.ChangeState(GameState.Bowling);

                    float currentDefectedDirectionValue = SpeedometerHandler.Instance.DirectionValue;

                    // Grading by direction value: 0.4 falls in -1 to 1 and is Perfect, 3 falls in
                    // -5 to 5 and is Better, -7 is Good.
                    if (Helper.IsBetween(currentDefectedDirectionValue, -1, 1))
                    {
                        currentShot = Shot.Perfect;
                        ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.perfecthit);

                    }
                    else if (Helper.IsBetween(currentDefectedDirectionValue, -5, 5))
                    {
                        currentShot = Shot.Better;
                    }
                    else
                    {
                        currentShot = Shot.Good;
                    }

                    //Disable Ball Gravity
                    Baller.Instance.Ball.transform.GetComponent<Rigidbody>().useGravity = false;
                    // Non-kinematic with gravity off, so the throw routine can place the ball each
                    // frame without it falling.
                    Baller.Instance.Ball.transform.GetComponent<Rigidbody>().isKinematic = false;

                    ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.BallHit);
                    Baller.Instance.DoBowling();
                    shotCount++;
                }
            }
            else
            {
                if (Data.Instance.sessionData.CurrentState() == GameState.Gameplay)
                {
                    // Distance is the absolute depth gap between the batsman and the ball.
                    Data.Instance.sessionData.SetDistanceCovered(Mathf.Abs(transform.position.z - Baller.Instance.Ball.transform.position.z));
                    // Each accepted tap spends one TapCount and clears CanBounce, so another tap
                    // waits for the next ground contact.
                    if (Input.GetMouseButtonDown(0) && Data.Instance.sessionData.CurrentState() == GameState.Gameplay && TapCount != 0 && BallScript.Instance.CanBounce && !IsPointerOverUIObject())
                    {
                        Baller.Instance.DoBounce();

                        TapCount--;

                        if (BallScript.Instance.CanBounce == true)
                            BallScript.Instance.CanBounce = false;
                    }
                }
                // Reaching here with a Ready tap means no balls were left, since a tap over UI
                // outside Gameplay already returned above.
                if (Data.Instance.sessionData.CurrentState() == GameState.Ready && Input.GetMouseButtonDown(0))
                {
                    ViewController.Instance.ShowPopup(PopupName.NoEnoughBalls);
                    // The tutorial starts only while the stored flag is still 0.
                    if (EncryptedPrefs.GetInt("IsNoEnoughShown") == 0)
                        TutorialsHandler.Instance.StartNoEnoughBallsTutorials();
                }
                // R sets Ready and reloads the first scene.
                if (Input.GetKeyDown(KeyCode.R))
                {
                    Data.Instance.sessionData.ChangeState(GameState.Ready);
                    SceneManager.LoadScene(0);
                }
            }
        }


        public void PlayShot()
        {
            // The swing delay comes from the active batsman's shotDelay, indexed by the current
            // shot.
            BatsmanObject[(int)currentBatsman].DoShot(BatsmanObject[(int)currentBatsman].shotDelay[(int)currentShot]);
        }

        public void ChangeBatModel()
        {
            BatsmanObject[(int)currentBatsman].ChangeBatModel();
        }
    }
}
