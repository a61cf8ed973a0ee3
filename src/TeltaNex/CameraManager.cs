/*
 * Follows the ball with the camera while startCamera is set. Each LateUpdate derives a pitch from
 * ball height against MaxExpectedHeight, a target z near the ball and a target height above it
 * from the current pitch, then SmoothDamps position and angles. The branch taken depends on ball
 * mass and on whether LineCastMask blocks the view. The two Set methods turn upgrade levels into
 * MaxExpectedHeight and smoothening, so they must run before following starts; ResetCamera snaps
 * the camera back to InitialPos.
 */
namespace TeltaNex
{
    using UnityEngine;

    public class CameraManager : Singleton<CameraManager>
    {
        /// <summary>
        /// Gates all of LateUpdate; while it is false the camera holds whatever pose it has.
        /// </summary>
        public bool startCamera;

        public LayerMask LineCastMask;

        public Transform target;
        public Transform InitialPos;

        public float Speed;

        /// <summary>
        /// SmoothDamp velocity state for position and angles, carried from frame to frame.
        /// </summary>
        public Vector3 Vel, RotVel;
        /// <summary>
        /// Smooth time for position; a smaller value reaches the target faster.
        /// </summary>
        public float smoothening = 0;

        Vector3 TargetPos;
        Vector3 CameraAngle;

        /// <summary>
        /// Ball height passed to Helper.Map as the top of its input range, against 0 to 90 degrees
        /// of pitch.
        /// </summary>
        public float MaxExpectedHeight;

        bool slowingDown = false;
        void LateUpdate()
        {
            if (startCamera)
            {
                // A ball lighter than 1.2 takes the normal follow, with pitch and z taken from
                // ball height.
                if (BallScript.Instance._rigidbody.mass < 1.2f)
                {
                    slowingDown = false;
                    // angle elavation
                    CameraAngle = new Vector3(Helper.Map(0, MaxExpectedHeight, 0, 90, BallScript.Instance._rigidbody.position.y), transform.eulerAngles.y, transform.eulerAngles.z);

                    // Zed
                    float actualZ = Helper.Map(0, 90, (Baller.Instance.Ball.transform.position.z - 10), (Baller.Instance.Ball.transform.position.z), Helper.Map(0, MaxExpectedHeight, 0, 90, BallScript.Instance._rigidbody.position.y));
                    // Height is mapped from the camera's current pitch, not the new target angle,
                    // to between 3 and 15 above the ball, so it trails the rotation by a frame.
                    float Height = Helper.Map(0, 90, Baller.Instance.Ball.transform.position.y + 3, Baller.Instance.Ball.transform.position.y + 15, transform.eulerAngles.x);

                    // Only x follows target; height and z come from the ball.
                    TargetPos = new Vector3(target.position.x, Height, actualZ);

                    // Use SmoothDamp for smooth interpolation
                    transform.position = Vector3.SmoothDamp(transform.position, TargetPos, ref Vel, smoothening);
                }
                else if (Physics.Linecast(transform.position, BallScript.Instance.transform.position, LineCastMask))
                {
                    // angle elavation
                    CameraAngle = new Vector3(Helper.Map(0, MaxExpectedHeight, 0, 90, MaxExpectedHeight), transform.eulerAngles.y, transform.eulerAngles.z);

                    // Zed
                    float actualZ = Helper.Map(0, 90, (Baller.Instance.Ball.transform.position.z), (Baller.Instance.Ball.transform.position.z), Helper.Map(0, MaxExpectedHeight, 0, 90, BallScript.Instance._rigidbody.position.y));
                    // When a LineCastMask layer lies between camera and ball, pitch uses
                    // MaxExpectedHeight itself, the z range collapses to the ball's own z, and the
                    // smooth time below is a fixed 1.
                    float Height = Helper.Map(0, 90, Baller.Instance.Ball.transform.position.y + 3, Baller.Instance.Ball.transform.position.y + 15, transform.eulerAngles.x);

                    TargetPos = new Vector3(target.position.x, Height, actualZ);

                    // Use SmoothDamp for smooth interpolation
                    transform.position = Vector3.SmoothDamp(transform.position, TargetPos, ref Vel, 1);
                }
                else
                {
                    // angle elavation
                    CameraAngle = new Vector3(Helper.Map(0, MaxExpectedHeight, 0, 90, BallScript.Instance._rigidbody.position.y), transform.eulerAngles.y, transform.eulerAngles.z);

                    // Zed
                    float actualZ = Helper.Map(0, 90, (Baller.Instance.Ball.transform.position.z - 10), (Baller.Instance.Ball.transform.position.z), Helper.Map(0, MaxExpectedHeight, 0, 90, BallScript.Instance._rigidbody.position.y));
                    // An unobstructed heavy ball gets the same follow as the light-ball branch.
                    float Height = Helper.Map(0, 90, Baller.Instance.Ball.transform.position.y + 3, Baller.Instance.Ball.transform.position.y + 15, transform.eulerAngles.x);

                    TargetPos = new Vector3(target.position.x, Height, actualZ);

                    // Use SmoothDamp for smooth interpolation
                    transform.position = Vector3.SmoothDamp(transform.position, TargetPos, ref Vel, smoothening);
                }

                // Angles smooth with a fixed 0.9 smooth time in every branch.
                transform.eulerAngles = Vector3.SmoothDamp(transform.eulerAngles, CameraAngle, ref RotVel, 0.9f);
            }
        }

        public void SetCameraSmoothening()
        {
            // Power tiers step every 3 levels: 200 rising by 50 to 500, then by 100 to 1200, then
            // by 200 to 2000 at level 51 and above. Level 10 gives 350, and any level below 3
            // gives 200.
            int level = Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Power);

            if (level < 3)
                MaxExpectedHeight = 200;
            else if (level < 6)
                MaxExpectedHeight = 250;
            else if (level < 9)
                MaxExpectedHeight = 300;
            else if (level < 12)
                MaxExpectedHeight = 350;
            else if (level < 15)
                MaxExpectedHeight = 400;
            else if (level < 18)
                MaxExpectedHeight = 450;
            else if (level < 21)
                MaxExpectedHeight = 500;
            else if (level < 24)
                MaxExpectedHeight = 600;
            else if (level < 27)
                MaxExpectedHeight = 700;
            else if (level < 30)
                MaxExpectedHeight = 800;
            else if (level < 33)
                MaxExpectedHeight = 900;
            else if (level < 36)
                MaxExpectedHeight = 1000;
            else if (level < 39)
                MaxExpectedHeight = 1100;
            else if (level < 42)
                MaxExpectedHeight = 1200;
            else if (level < 45)
                MaxExpectedHeight = 1400;
            else if (level < 48)
                MaxExpectedHeight = 1600;
            else if (level < 51)
                MaxExpectedHeight = 1800;
            else
                MaxExpectedHeight = 2000;

            // Speed tiers reuse level: 0.13 falling by 0.01 to 0.07 at levels 18 to 20, then by
            // 0.001 to 0.06 at 48 to 50, and 0.05 from 51 up; level 23 gives 0.069.
            level = Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Speed);
            if (level < 3)
                smoothening = 0.13f;
            else if (level < 6)
                smoothening = 0.12f;
            else if (level < 9)
                smoothening = 0.11f;
            else if (level < 12)
                smoothening = 0.1f;
            else if (level < 15)
                smoothening = 0.09f;
            else if (level < 18)
                smoothening = 0.08f;
            else if (level < 21)
                smoothening = 0.07f;
            else if (level < 24)
                smoothening = 0.069f;
            else if (level < 27)
                smoothening = 0.068f;
            else if (level < 30)
                smoothening = 0.067f;
            else if (level < 33)
                smoothening = 0.066f;
            else if (level < 36)
                smoothening = 0.065f;
            else if (level < 39)
                smoothening = 0.064f;
            else if (level < 42)
                smoothening = 0.063f;
            else if (level < 45)
                smoothening = 0.062f;
            else if (level < 48)
                smoothening = 0.061f;
            else if (level < 51)
                smoothening = 0.06f;
            else 
                smoothening = 0.05f;
        }

        /// <summary>
        /// Overwrites the Speed-based smoothening from the Bounce level but leaves
        /// MaxExpectedHeight. Values fall from 0.13 by 0.005 per 3 levels, with 0.0551 at 45 to 47
        /// and 0.045 from 51 up; level 29 gives 0.085.
        /// </summary>
        public void SetCameraSmootheningAfterBounce()
        {
            int level = Data.Instance.sessionData.GetUpgradeLevel(Upgrade.Bounce);

            if (level < 3)
                smoothening = 0.13f;
            else if (level < 6)
                smoothening = 0.125f;
            else if (level < 9)
                smoothening = 0.12f;
            else if (level < 12)
                smoothening = 0.115f;
            else if (level < 15)
                smoothening = 0.11f;
            else if (level < 18)
                smoothening = 0.105f;
            else if (level < 21)
                smoothening = 0.1f;
            else if (level < 24)
                smoothening = 0.095f;
            else if (level < 27)
                smoothening = 0.09f;
            else if (level < 30)
                smoothening = 0.085f;
            else if (level < 33)
                smoothening = 0.08f;
            else if (level < 36)
                smoothening = 0.075f;
            else if (level < 39)
                smoothening = 0.07f;
            else if (level < 42)
                smoothening = 0.065f;
            else if (level < 45)
                smoothening = 0.06f;
            else if (level < 48)
                smoothening = 0.0551f;
            else if (level < 51)
                smoothening = 0.05f;
            else
                smoothening = 0.045f;
        }

        public void ResetCamera()
        {
            // Only the pose is restored; Vel and RotVel keep their last values for the next
            // SmoothDamp.
            transform.position = InitialPos.position;
            transform.rotation = InitialPos.rotation;
        }
    }
}
