/*
 * Spins the object about its local X, Y or Z axis, chosen by Axis, by Speed degrees per second;
 * multiplying by deltaTime makes the rate independent of frame rate, so a Speed of 90 gives a
 * quarter turn each second.
 */
using UnityEngine;

public class RotateFans : MonoBehaviour
{
    public float Speed;
    public RotationAxes Axis;
    // Update is called once per frame
    void Update()
    {
        switch (Axis)
        {
            case RotationAxes.X:
                transform.Rotate(Vector3.right, Speed * Time.deltaTime);
                break;
            case RotationAxes.Y:
                transform.Rotate(Vector3.up, Speed * Time.deltaTime);
                break;
            case RotationAxes.Z:
                transform.Rotate(Vector3.forward, Speed * Time.deltaTime);
                break;

        }

    }
}
