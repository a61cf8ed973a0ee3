/*
 * Coordinates the bowler's side of a delivery: chooses which BallerControlling in Ballers is
 * active from the selected villain, textures the ball, and runs the bowl, hit and flight sequence.
 * Batsman calls DoBowling on a tap; the active controller throws the ball and then calls HitBall
 * here, which ends in Out or Gameplay depending on SpeedometerHandler.IsBowled. Update ends a shot
 * as GameOver once the ball has almost stopped on the ground and gained mass, and keeps the side
 * borders level with it. ResetBaller, subscribed to GameEvents.OnStateChanged while enabled,
 * restores ball, borders, road and camera whenever the state becomes Ready.
 */
using UnityEngine;

namespace TeltaNex
{
    //This is the script responsible for managing Baller
    public class Baller : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the most recent Baller to wake is the one other scripts reach.
        /// </summary>
        public static Baller Instance;

        /// <summary>
        /// Indexed by (int)Villain; a villain at or beyond the array length falls back to Paglu.
        /// </summary>
        public BallerControlling[] Ballers;
        public PhysicMaterial ballPhysics;
        public BallScript Ball;
        public Transform BallDestinationPos;
        public Transform BallerInitialPos;
        public Transform BallerDestinationPos, BallerDestinationPosBowled;
        public Villain currentBaller;
        public Material BallMaterial;
        public Texture[] Balltexture;
        public Transform LeftBorder, RightBorder;
        /// <summary>
        /// Set in DoBowling from the speedometer and scales the vertical impulse in
        /// BallerControlling.HitBall.
        /// </summary>
        public float ShotMultiplier;
        public bool ballTapForce;
        public Animator StumpAnimator;

        private void Awake()
        {
            Instance = this;
        }
        private void Start()
        {
            // Every bowler is switched off first so only the selected one stays active.
            currentBaller = (Villain)Data.Instance.sessionData.GetSelectedVillain();
            for (int i = 0; i < Ballers.Length; i++)
            {
                Ballers[i].gameObject.SetActive(false);
            }
            Debug.Log("Cuurent Baller =====================================================" + currentBaller);
            // As in EnableBaller, a villain with no bowler yet falls back to the first one.
            if ((int)currentBaller >= Ballers.Length)
                currentBaller = Villain.Paglu;
            Ballers[(int)currentBaller].gameObject.SetActive(true);

            // Balltexture needs an entry for every selectable ball index.
            BallMaterial.mainTexture = Balltexture[Data.Instance.sessionData.GetSelectedBall()];
        }
        public void ChangeBallTexture()
        {
            BallMaterial.mainTexture = Balltexture[Data.Instance.sessionData.GetSelectedBall()];
        }
        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable stops resets from reaching a
            // disabled object.
            GameEvents.OnStateChanged += ResetBaller;
        }
        private void OnDisable()
        {
            GameEvents.OnStateChanged -= ResetBaller;
        }
        private void Update()
        {
            // All four must hold: speed at most 0.1, Gameplay state, grounded, and mass over 1.2.
            // Mass grows only during ground contact, so a brief slow touch does not end the shot;
            // the ball is then pinned and the state becomes GameOver.
            if (Ball._rigidbody.velocity.magnitude <= 0.1f && Data.Instance.sessionData.CurrentState() == GameState.Gameplay && Ball.isGrounded && BallScript.Instance._rigidbody.mass > 1.2f)
            {
                Ball._rigidbody.velocity = Vector3.zero;
                Ball._rigidbody.isKinematic = true;
                Data.Instance.sessionData.ChangeState(GameState.GameOver);
            }
            if (Data.Instance.sessionData.CurrentState() == GameState.Gameplay)
            {
                // Borders sit 400 units to each side and follow the ball's height and depth so it
                // is walled in along its whole flight.
                LeftBorder.transform.position = new Vector3(-400, Ball.transform.position.y, Ball.transform.position.z);
                RightBorder.transform.position = new Vector3(400, Ball.transform.position.y, Ball.transform.position.z);
            }


        }

        /// <summary>
        /// For a valid id every bowler is switched off and the id becomes current; otherwise only
        /// the current one is switched off and Paglu is used. Either way the chosen bowler is
        /// switched on and the ball trail takes its colour.
        /// </summary>
        public void EnableBaller(Villain id)
        {
            if ((int)id < Ballers.Length)
            {
                foreach (BallerControlling baller in Ballers)
                {
                    baller.gameObject.SetActive(false);
                }
                currentBaller = id;
                Debug.Log("Current Villian:====================================" + currentBaller);
                Debug.Log("Current ID:====================================" + id);
            }
            else
            {
                Ballers[(int)currentBaller].gameObject.SetActive(false);
                currentBaller = Villain.Paglu;
                Debug.Log("New Villian are remaining to come");
            }
            Ballers[(int)currentBaller].gameObject.SetActive(true);
            Ball.BallEffectsHandler.SetTrailColor((int)currentBaller);
        }

        public void DoBowling()
        {
            Debug.Log("Do Bowling");
            // Raises the shot event with the batsman's graded shot before the throw starts.
            GameEvents.ShotHit(Batsman.Instance.currentShot);
            // Derived from the absolute speedometer direction through Helper.Map, so deflection
            // left or right gives the same multiplier.
            ShotMultiplier = Helper.Map(10, 0, 0.5f, 1f, Mathf.Abs(SpeedometerHandler.Instance.DirectionValue));
            Ballers[(int)currentBaller].DoBowling();

        }

        /// <summary>
        /// Called both from BallScript on a "HitShot" contact and from the end of the throw
        /// routine. The bat sound is chosen by shot type; the later callback then picks the hit
        /// effect and settles the outcome.
        /// </summary>
        public void HitBall(float delay)
        {
            Helper.Execute(this, () =>
            {
                if (Batsman.Instance.currentShot == Shot.Perfect)
                {
                    AudioManager.Instance.PlayClip(ClipType.BatSwingPerfectHit);
                }
                else
                {
                    AudioManager.Instance.PlayClip(ClipType.BatSwing);
                }
            }, 0f);
            // Both branches schedule the same work; the IsBowled check inside the callback decides
            // the outcome.
            if (!SpeedometerHandler.Instance.IsBowled())
            {
                Helper.Execute(this, () =>
                {
                    if (Batsman.Instance.currentShot == Shot.Perfect)
                    {
                        BallScript.Instance.BallEffectsHandler.PlayHitFlashEffect();
                    }
                    else
                    {
                        AudioManager.Instance.PlayClip(ClipType.BallHit);
                    }
                    // A bowled delivery plays the wicket clip, starts the stump animation and
                    // moves to Out instead of launching the ball.
                    if (SpeedometerHandler.Instance.IsBowled())
                    {
                        Debug.Log("Here Bowled Stuck");

                        AudioManager.Instance.PlayClip(ClipType.OnWicket, true);
                        StumpAnimator.SetBool("bowled", true);
                        Data.Instance.sessionData.ChangeState(GameState.Out);
                        // The flag is cleared in a separate scheduled callback rather than
                        // straight after setting it, so it is not undone within this call.
                        Helper.Execute(this, () =>
                        {
                            StumpAnimator.SetBool("bowled", false);
                        }, 0f);
                    }
                    else
                    {
                        Debug.Log("Here Not Bowled  Stuck");
                        // The controller launches the ball before the state changes to Gameplay.
                        Ballers[(int)currentBaller].HitBall();
                        Data.Instance.sessionData.ChangeState(GameState.Gameplay);
                    }

                    // Reset to idle only after the controller's HitBall, which reads the current
                    // shot to pick the launch impulse.
                    Batsman.Instance.currentShot = Shot.idle;
                }, 0f);
            }
            else
            {
                Helper.Execute(this, () =>
                {
                    if (Batsman.Instance.currentShot == Shot.Perfect)
                    {
                        BallScript.Instance.BallEffectsHandler.PlayHitFlashEffect();
                    }
                    else
                    {
                        AudioManager.Instance.PlayClip(ClipType.BallHit);
                    }
                    if (SpeedometerHandler.Instance.IsBowled())
                    {
                        Debug.Log("Here Bowled Stuck");

                        AudioManager.Instance.PlayClip(ClipType.OnWicket, true);
                        StumpAnimator.SetBool("bowled", true);
                        Data.Instance.sessionData.ChangeState(GameState.Out);
                        Helper.Execute(this, () =>
                        {
                            StumpAnimator.SetBool("bowled", false);
                        }, 0f);
                    }
                    else
                    {
                        Debug.Log("Here Not Bowled  Stuck");
                        Ballers[(int)currentBaller].HitBall();
                        Data.Instance.sessionData.ChangeState(GameState.Gameplay);
                    }

                    Batsman.Instance.currentShot = Shot.idle;
                }, 0f);
            }

        }
        /// <summary>
        /// Runs on every state change but acts only when the new state is Ready. It restores two
        /// ground pushes, puts the borders back at their start, resets the road only if blocks are
        /// loaded, then resets camera and bowler.
        /// </summary>
        public void ResetBaller()
        {
            if (Data.Instance.sessionData.CurrentState() == GameState.Ready)
            {
                BallScript.Instance.count = 2;
                BallScript.Instance.isGrounded = false;
                LeftBorder.transform.position = new Vector3(-400, 266, 260);
                RightBorder.transform.position = new Vector3(400, 266, 260);

                if (RoadManager.Instance.loadedRoadBlocks.Count > 0)
                {
                    RoadManager.Instance.ResetEnvironment();
                }

                CameraManager.Instance.ResetCamera();
                Ballers[(int)currentBaller].Reseter();
            }
        }
        public void DoBounce()
        {
            // A tap bounce: plays the effect, then the active controller adds the force.
            BallScript.Instance.BallEffectsHandler.PlayBounceEffect();
            Ballers[(int)currentBaller].BallBounce();
        }
        public void DoSpringBounce()
        {
            // Impulse along (0,1,1) times 5 times the Bounce level. Example: level 3 gives
            // (0,15,15); level 0 gives none.
            Ball._rigidbody.AddForce(new Vector3(0, 1, 1) * 5 * Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Bounce), ForceMode.Impulse);
        }
        public BallerControlling getCurrentController()
        {
            return Ballers[(int)currentBaller];
        }

    }
}
