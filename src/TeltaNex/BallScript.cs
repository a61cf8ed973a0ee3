/*
 * Tracks the struck ball's contact state and reacts to what it touches during a shot.
 * OnCollisionEnter marks the ball grounded, plays a first-bounce burst for perfect shots, passes a
 * "HitShot" contact to Baller.HitBall while bowling, arms CanBounce on ground contact, adds up to
 * two upgrade-scaled ground pushes counted by count, and reports tagged obstacles to challenges.
 * OnCollisionStay makes a resting ball heavier and draggier on each contact step until it has
 * touched for longer than maxTimeGravity, then freezes it. Baller and Batsman read isGrounded,
 * CanBounce and count, and Baller.ResetBaller sets count back to 2 before each delivery.
 */
using UnityEngine;

namespace TeltaNex
{
    //This is the class responsible for managing Ball Script
    public class BallScript : Singleton<BallScript>
    {
        /// <summary>
        /// Contact steps since the last enter or exit; both of those reset it to 0.
        /// </summary>
        public int stayCount;
        /// <summary>
        /// Set on ground contact; Batsman accepts a bounce tap only while this is true, and it is
        /// cleared by that tap, by the freeze in OnCollisionStay, or by OnCollisionExit's scheduled
        /// callback.
        /// </summary>
        public bool CanBounce;
        public bool isGrounded;
        /// <summary>
        /// Seconds of contact summed in OnCollisionStay and reset on every new collision, so the
        /// freeze measures only the latest continuous contact.
        /// </summary>
        public float currentTime;
        public float maxTime = 3;
        public float maxTimeGravity = 4;
        /// <summary>
        /// Base size of the ground push, multiplied by the Bounce upgrade level.
        /// </summary>
        public float bounceForce = 30;
        /// <summary>
        /// Ground pushes left for this delivery. A spring trigger also spends one without checking,
        /// so it can fall below zero, which just stops further ground pushes.
        /// </summary>
        public int count =2;
        public Rigidbody _rigidbody;

        public BallParticleEffectsHandler BallEffectsHandler;
        public int MaxCoinRange;
        public int MinCoinRange;

        public bool addedBounceForce;
        private void OnEnable()
        {
            isGrounded = false;
        }


        public GameObject floatingDiamondPrefab;
        /// <summary>
        /// Set true by BallerControlling.HitBall at launch and cleared on the first collision after
        /// it.
        /// </summary>
        public bool isFirstBounce;
        public Shot currentShotType;

        /// <summary>
        /// Order matters only in that counters are reset after the push, so one collision both
        /// pushes and restarts the freeze timer.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            isGrounded = true;
            //Added burst only first time
            if (isFirstBounce)
            {
                isFirstBounce = false;

                //Added for perfect shot bounce burst
                if (currentShotType == Shot.Perfect)
                {
                    BallEffectsHandler.PlayFirstPerfectBounceBurst();
                }
            }

            //Hitting the bowled
            if (collision.collider.tag == "HitShot")
            {
                Debug.Log("It Arrived-----11");
                if (Data.Instance.sessionData.CurrentState() == GameState.Bowling)
                {
                    Debug.Log("It Arrived");

                    Baller.Instance.HitBall(0);
                }
            }

            if (collision.transform.tag == "Ground")
            {
                CanBounce = true;
                if (TutorialsHandler.Instance.CheckForBounce)
                    TutorialsHandler.Instance.StartBounceTutorial();
            }
            // Every collision sounds; on the ground the first two also add the Bounce upgrade's force.
            {
                AudioManager.Instance.PlayClip(ClipType.BallBounce);
                if (count > 0 && collision.gameObject.tag == "Ground")
                {
                    Debug.Log("Added Ground Force");
                    // Points from the ball's centre to the contact point, then is negated to point
                    // away from the surface. Example: ball at y=1 touching ground at y=0 gives
                    // (0,-1,0), negated to (0,1,0), straight up.
                    var bounceDirection = collision.contacts[0].point - transform.position;
                    bounceDirection = -bounceDirection.normalized;
                    // The first of the two pushes is 1.5 times stronger. Example: bounceForce 30
                    // and Bounce level 2 give 90 on the first ground hit and 60 on the second;
                    // level 0 gives no push.
                    if(count==2)
                    {
                        _rigidbody.AddForce(bounceDirection * bounceForce * Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Bounce)*1.5f);
                    }
                    else
                    {
                        _rigidbody.AddForce(bounceDirection * bounceForce * Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Bounce));
                    }
                    count--;
                }
            }
            // Runs on every collision, not only ground hits.
            BallEffectsHandler.DisableBallEffects();
            stayCount = 0;
            currentTime = 0;

            // Only the first matching tag counts, as these are else-ifs; buildings, shops, hotels,
            // the stadium, jail, police station, police tower and ice cream all count as Building,
            // and car, bus and truck as Car.
            if (collision.gameObject.tag == "Buildings")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if (collision.gameObject.tag == "Car")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Car);
            }
            else if (collision.gameObject.tag == "River")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.River);
            }
            else if (collision.gameObject.tag == "Trees")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Tree);
            }
            else if (collision.gameObject.tag =="Shop")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if(collision.gameObject.tag == "Hotel")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if(collision.gameObject.tag == "Stadium")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if(collision.gameObject.tag == "Jail")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if (collision.gameObject.tag == "PoliceStation")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if (collision.gameObject.tag == "PoliceTower")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if (collision.gameObject.tag == "IceCream")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Building);
            }
            else if (collision.gameObject.tag == "Bus")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Car);
            }
            else if (collision.gameObject.tag == "Truck")
            {
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Car);
            }

        }

        private void OnCollisionExit(Collision collision)
        {
            isGrounded = false;
            // Clearing is handed to Helper.Execute with 0.3 rather than done here, so the ball
            // keeps CanBounce for that period after leaving a surface.
            Helper.Execute(this, () => {
                addedBounceForce = false;
                CanBounce = false;
            }, 0.3f);
            stayCount = 0;
        }

        /// <summary>
        /// Each contact step adds 0.016 to mass and drag, starting from the mass 1 and drag 0 set
        /// at launch. Example: after 13 steps mass is about 1.21, passing Baller's game-over
        /// threshold of 1.2; after 25 steps it reaches 1.4.
        /// </summary>
        private void OnCollisionStay(Collision collision)
        {
            isGrounded = true;
            stayCount++;
            currentTime += Time.deltaTime;
            // After more than 4 seconds of contact, the ball is frozen: kinematic, no gravity,
            // zero velocity, and the session is told to set car brakes.
            if (currentTime > maxTimeGravity)
            {
                isGrounded = true;
                CanBounce = false;
                _rigidbody.useGravity = false;
                _rigidbody.isKinematic = true;
                _rigidbody.velocity = Vector3.zero;
                Data.Instance.sessionData.SetCarBreaks(true);
            }
            else
            {
                _rigidbody.mass += 0.016f;
                _rigidbody.drag += 0.016f;
            }
        }


        private void OnTriggerEnter(Collider other)
        {
            // Road blocks whose parent RoadBlockType is not marked intialRoad ask RoadManager to
            // recycle road; the parent must carry that component.
            if (other.tag == "PoolBlock")
            {
                if (!other.transform.parent.GetComponent<RoadBlockType>().intialRoad)
                {
                    RoadManager.Instance.DoPolling();
                }
            }
            else if (other.tag == "Spring")
            {
                // A spring gives an upward-forward impulse through Baller and uses up one of the
                // ground pushes.
                Baller.Instance.DoSpringBounce();
                AudioManager.Instance.PlayClip(ClipType.SpringHit);
                count--;
            }
            else if (other.tag == "Diamond")
            {

                AudioManager.Instance.PlayClip(ClipType.DiamondCollect);
                BallEffectsHandler.DiamondCollect.Play();
                // Each diamond adds one coin and spawns the floating prefab at the ball's
                // position; the diamond object itself is not changed here.
                Data.Instance.sessionData.AddCoins(1);
                ChallengesHandler.Instance.OnChallenegeConditionTriggered(TypeOfAchievement.Diamonds);
                Instantiate(floatingDiamondPrefab, transform.position, Quaternion.identity);
            }

        }

        private void Update()
        {
            // Skipped when the ball is still, since a zero vector gives no direction.
            if (_rigidbody.velocity != Vector3.zero)
            {
                // Turns the effects to face against the motion, with the vertical part halved,
                // easing at ten times deltaTime per frame. Example: velocity (0,10,20) aims them
                // toward (0,-5,-20).
                BallEffectsHandler.transform.forward = Vector3.Lerp(BallEffectsHandler.transform.forward, new Vector3(-_rigidbody.velocity.x, -_rigidbody.velocity.y / 2, -_rigidbody.velocity.z), Time.deltaTime * 10);
            }

            //During gameplay the ball counts as grounded once its mass has grown past 1.4.
            if (Data.Instance.sessionData.CurrentState() == GameState.Gameplay)
                if (_rigidbody.mass > 1.4f)
                {
                    isGrounded = true;
                }
        }

    }
}
