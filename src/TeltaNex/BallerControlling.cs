/*
 * Drives one bowler: run-up, throw, the ball's flight to the batsman, and the launch after a hit.
 * DoBowling sets the throw animation and run-up at once and starts the throw coroutine after a
 * delay; that coroutine moves the ball along bowlingCurve, starts the batsman's shot and calls
 * Baller.HitBall, which calls HitBall here for a shot that is not bowled. BallBounce adds the
 * tap-bounce force and Reseter puts bowler and ball back for the next delivery. Ball, Power, Speed
 * and Bounce are read through Baller and session data on every access, so upgrades take effect
 * without caching.
 */
using UnityEngine;
using System.Collections;


namespace TeltaNex
{
    //This is the class responsible for managing BallerControlling
    public class BallerControlling : MonoBehaviour
    {
        public Animator animator;
        public AnimationCurve bowlingCurve;
        public Transform BallInitialPos, BallParentObject;
        /// <summary>
        /// Held so the throw can be created in DoBowling and started later; OnDisable stops it
        /// along with the run-up if this bowler is switched off.
        /// </summary>
        IEnumerator ThrowBallCR;
        private bool isHited;
        /// <summary>
        /// The ball's position when the throw ends, used as the start of the plotted trajectory.
        /// </summary>
        private Vector3 initialBallPos;
        public float BallAngleMultiplier = 2.5f;

        public BallScript Ball
        {
            get
            {
                return Baller.Instance.Ball;
            }
        }
        public float Power
        {
            get
            {
                return Data.Instance.sessionData.GetUpgradeValue(Upgrade.Power);
            }
        }
        public float Speed
        {
            get
            {
                return Data.Instance.sessionData.GetUpgradeValue(Upgrade.Speed);
            }
        }
        public float Bounce
        {
            get
            {
                return Data.Instance.sessionData.GetUpgradeValue(Upgrade.Bounce);
            }
        }

        private void Awake()
        {
            animator = GetComponent<Animator>();
            // Raised so the spin torque added at launch is not cut off by Unity's default limit of
            // 7 radians per second.
            Ball._rigidbody.maxAngularVelocity = 5000;
        }
        public void OnEnable()
        {
            // Scheduled with 0.5 through Helper.Execute; the ball is placed in world space first
            // and then parented with its world pose kept, so it stays in the bowler's hand.
            Helper.Execute(this, () =>

            {
                transform.position = Baller.Instance.BallerInitialPos.position;
                Ball.transform.position = BallInitialPos.position;
                Ball.transform.rotation = BallInitialPos.rotation;
                Ball.transform.SetParent(BallParentObject, true);
            }, 0.5f);

        }
        private void OnDisable()
        {
            StopAllCoroutines();
        }
        public void DoBowling()
        {
            animator.SetBool("throw", true);
            ThrowBallCR = ThrowBallRoutine();
            // The throw coroutine and, for a perfect shot that is not bowled, the cheer clip wait
            // 1.33 in Helper.Execute, while the run-up below starts at once.
            Helper.Execute(this, () =>
            {
                StartCoroutine(ThrowBallCR);
                if (Batsman.Instance.currentShot == Shot.Perfect && !SpeedometerHandler.Instance.IsBowled())
                {
                    AudioManager.Instance.PlayClip(ClipType.AttaMajhiOnPerfectHit,true);
                }
            }, 1.33f);
            StartCoroutine(TakeRun());
        }

        public void HitBall()
        {
            // Launch always starts from this fixed point, and the reset mass, drag and angular
            // drag undo what OnCollisionStay built up on earlier contacts.
            Ball.transform.position = new Vector3(0.3f, 3.1f, -3.8f);
            Ball._rigidbody.useGravity = true;
            Debug.Log("POS: " + Ball.transform.position);
            Ball._rigidbody.isKinematic = false;
            Ball._rigidbody.drag = 0;
            Ball._rigidbody.angularDrag = 0.05f;
            Ball._rigidbody.mass = 1f;
            Ball.isFirstBounce = true;
            Ball.currentShotType = Batsman.Instance.currentShot;
            if (Batsman.Instance.currentShot == Shot.Perfect)
            {
                GameWorldEffects.Instance.Perfect();
                Debug.Log("Z pos of ball:==================== " + Ball.transform.position.z);
                // A perfect shot has no sideways push. Example: Power 2, ShotMultiplier 0.5 and
                // Speed 3 give an impulse of (0,50,150).
                Ball._rigidbody.AddForce(new Vector3(0, 50 * Power * Baller.Instance.ShotMultiplier, 50 * Speed), ForceMode.Impulse);
            }
            else
            {
                // Other shots add a sideways part equal to the speedometer direction times the
                // remote multiplier, so off-centre taps drift left or right.
                Ball._rigidbody.AddForce(new Vector3(SpeedometerHandler.Instance.DirectionValue * Data.Instance.remoteData.Multiplier, 50 * Power * Baller.Instance.ShotMultiplier, 50 * Speed), ForceMode.Impulse);
            }
            CameraManager.Instance.SetCameraSmoothening();
            // Spin about the x axis scales with Power, for example 36 at Power 2.
            Ball._rigidbody.AddTorque(new Vector3(Power * 18, 0, 0), ForceMode.Force);
            CameraManager.Instance.startCamera = true;
            // Deferred by 0.01 so the velocity passed on includes the impulse, which Unity applies
            // at the next physics step; the last argument scales with launch speed, for example 4
            // at speed 100.
            Helper.Execute(this, () =>
            {
                ProjectileCollectiblesSpawningHandler.Instance.PlotTrajectory(initialBallPos, Ball._rigidbody.velocity, 0.1f, (Ball._rigidbody.velocity.magnitude / 25));
                isHited = true;
            },
            0.01f);
            Ball.BallEffectsHandler.DisableTrail();
        }

        /// <summary>
        /// Each frame lerps from the bowler's current position toward the destination with t equal
        /// to elapsed over 3 seconds, so movement slows as the gap shrinks; at 1.5 seconds it
        /// covers half the remaining gap in that frame.
        /// </summary>
        IEnumerator TakeRun()
        {
            var elapsed = 0f;
            var timer = 3f;
            var destinationPosition = Baller.Instance.BallerDestinationPos;
            while (elapsed < timer)
            {
                transform.position = Vector3.Lerp(transform.position, destinationPosition.position, elapsed / timer);
                elapsed += Time.deltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// Velocity change along (0,1,1) of TapCount/1.5 × (Bounce level + 3) × 2, five times
        /// larger with a CrazyBall power. Example: TapCount 3 and level 1 give 16; Batsman lowers
        /// TapCount after each tap, so later taps use 2 and then 1 and push less.
        /// </summary>
        public void BallBounce()
        {
            if (Data.Instance.sessionData.GetSpecialPower(SpecialPowerType.CrazyBall) > 0)
            {
                Debug.Log("Added Tap Force With Crazy Ball Effect");
                Baller.Instance.ballTapForce = true;
                Ball._rigidbody.AddForce(new Vector3(0, 1, 1) * (Batsman.Instance.TapCount / 1.5f) * 5 * (Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Bounce) + 3) * 2, ForceMode.VelocityChange);
            }
            else
            {
                Debug.Log("Added Tap Force");
                Baller.Instance.ballTapForce = true;
                Ball._rigidbody.AddForce(new Vector3(0, 1, 1) * (Batsman.Instance.TapCount / 1.5f) * (Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Bounce) + 3) * 2, ForceMode.VelocityChange);
            }
            CameraManager.Instance.SetCameraSmootheningAfterBounce();
        }
        IEnumerator ThrowBallRoutine()
        {
            // Unparented so the ball moves in world space, free of the bowler's animation.
            Ball.transform.parent = null;
            Debug.Log("Entered Through Ball Routine");
            var elapsed = 0f;
            var timer = 0.5f;
            Vector3 intialPos = Ball.transform.position;
            Transform ballDestionation;
            // A bowled delivery aims at the separate bowled target so it reaches the stumps.
            if (SpeedometerHandler.Instance.IsBowled())
            {
                ballDestionation = Baller.Instance.BallerDestinationPosBowled;
            }
            else
                ballDestionation = Baller.Instance.BallDestinationPos;
            // Started as the ball leaves so the swing plays while it travels.
            Batsman.Instance.PlayShot();
            Ball.BallEffectsHandler.EnablaTrail();
            while (elapsed < timer)
            {
                Debug.Log("In While Throw Routine");
                // The curve gives the height, scaled by 8, as a fraction of the half-second throw;
                // x is fixed at 0.35 and z is the target's depth.
                var yPos = bowlingCurve.Evaluate(elapsed / timer) * 8;
                Ball.transform.position = Vector3
                .Lerp(new Vector3(intialPos.x, intialPos.y, intialPos.z), new Vector3(
                        0.35f,
                        yPos,
                        ballDestionation.position.z
                        ), elapsed / timer);
                elapsed += Time.deltaTime;
                yield return null;
            }
            // The loop stops once elapsed reaches 0.5, and the last step had a fraction below 1,
            // so the ball can stop just short of the target point.
            initialBallPos = Ball.transform.position;
            if (Batsman.Instance.currentShot == Shot.Perfect)
            {
                AudioManager.Instance.PlayClip(ClipType.PerfectHit, false);
            }
            RandomPowerupSpawningHandler.Instance.RandomlySpawn();
            Debug.Log("Exited Through Ball Routine");
            // The flight always ends with Baller.HitBall, which decides between Out and launch.
            Baller.Instance.HitBall(0);
        }

        /// <summary>
        /// The bowler is switched off while moved so it takes effect at once; switching it back on
        /// runs OnEnable, which again schedules placing bowler and ball in the hand after 0.5.
        /// </summary>
        public void Reseter()
        {
            gameObject.SetActive(false);
            animator.enabled = false;
            transform.position = Baller.Instance.BallerInitialPos.position;
            CameraManager.Instance.startCamera = false;
            // Kinematic so the ball stays put in the hand instead of falling while parented.
            Ball._rigidbody.isKinematic = true;
            Ball.transform.SetParent(BallParentObject);
            Ball.transform.localPosition = BallInitialPos.localPosition;
            Ball.transform.localRotation = BallInitialPos.localRotation;
            animator.enabled = true;
            gameObject.SetActive(true);
        }
        IEnumerator BallResetter()
        {
            yield return null;
        }
    }

}
