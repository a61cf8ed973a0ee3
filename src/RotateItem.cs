/*
 * Spins the object about its local X, Y or Z axis, chosen by Axis, by a fixed Speed degrees on
 * every frame.
 */
using UnityEngine;

public class RotateItem : MonoBehaviour
{
    public RotationAxes Axis;
    public float Speed;
  
    // Update is called once per frame
    void Update()
    {
        switch (Axis)
        {
            case RotationAxes.X:
                if (transform.localEulerAngles.x > 360)
                {
                    transform.localEulerAngles = Vector3.zero;
                }
                // Not scaled by deltaTime, so the rate follows frame rate: a Speed of 2 at 60 fps
                // is 120 degrees per second.
                transform.Rotate(new Vector3(Speed, 0, 0), Space.Self);
                break;
            case RotationAxes.Y:
                if (transform.localEulerAngles.y > 360)
                {
                    transform.localEulerAngles = Vector3.zero;
                }
                transform.Rotate(new Vector3(0,Speed,0 ), Space.Self);
                break;
            case RotationAxes.Z:
                if (transform.localEulerAngles.z > 360)
                {
                    transform.localEulerAngles = Vector3.zero;
                }
                transform.Rotate(new Vector3(0,0, Speed), Space.Self);
                break;

        }

    }
}
