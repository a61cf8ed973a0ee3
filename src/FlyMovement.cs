/*
 * Loops a flying object: it respawns with a random yaw at a random x within 200 of InitalPos.x and
 * at StarPoint's local z, flies forward, and respawns again when it touches a FlyLimit trigger.
 */
using UnityEngine;

public class FlyMovement : MonoBehaviour
{
    public Transform StarPoint;
    public Vector3 InitalPos;
    public float Speed;
    bool isAtLimit = false;

    public bool isFacingPlayer;
    public float SpeedRangeMax, SpeedRangeMin;

    private void Start()
    {
        Speed = Random.Range(SpeedRangeMax, SpeedRangeMin);
        // Setting the flag here makes the first Update respawn the object before any movement.
        isAtLimit = true;
    }

    private void Update()
    {
        if (!isAtLimit)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + transform.forward, Time.deltaTime * Speed);
        }
        else
        {
            // Integer Random.Range excludes its max, so yaw is 130 to 229 when facing the player,
            // else -50 to 49.
            if (isFacingPlayer)
                transform.localEulerAngles = new Vector3(0, Random.Range(130, 230), 0);
            else
                transform.localEulerAngles = new Vector3(0, Random.Range(-50, 50), 0);
            isAtLimit = false;
            transform.localPosition = new Vector3(Random.Range(InitalPos.x - 200, InitalPos.x + 200), InitalPos.y, StarPoint.localPosition.z);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "FlyLimit")
        {
            isAtLimit = true;
        }
    }
}
