/*
 * Spins the diamond about world up for its whole life and, once the ball is within
 * ThresholdDistance, pulls it toward the ball at MoveSpeed units per second; any trigger contact
 * destroys it.
 */
using System.Collections;
using UnityEngine;
using TeltaNex;

public class DiamondPowerUp : MonoBehaviour
{
    public float ThresholdDistance;
    public float RotationSpeed = 50;
    public float MoveSpeed = 10;

    private void Start()
    {
        StartCoroutine(RotateDiamond());
    }

    private void OnTriggerEnter(Collider other)
    {
        Destroy(gameObject);
    }

    private IEnumerator RotateDiamond()
    {

        // Rotation builds up from identity, so the placed rotation is dropped; RotationSpeed 50
        // gives 50 degrees per second.
        Quaternion targetRotation = Quaternion.identity;

        while (true)
        {

            targetRotation *= Quaternion.AngleAxis(RotationSpeed * Time.deltaTime, Vector3.up);

            transform.rotation = targetRotation;

            if (Vector3.Distance(transform.position, BallScript.Instance.transform.position) < ThresholdDistance)
            {
                transform.position = Vector3.MoveTowards(transform.position, BallScript.Instance.transform.position, Time.deltaTime * MoveSpeed);
            }

            yield return null;
        }
    }
}
