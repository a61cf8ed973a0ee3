/*
 * Drives a vehicle each frame along local +z, -x or +x, unless the session reports that cars are
 * stopped. Entering a trigger tagged CarLimit sets a flag, and on the next frame the vehicle jumps
 * back to StarPoint's coordinate on its axis, keeping the rest of its starting position.
 */
using UnityEngine;
using TeltaNex;
public class VehicleMove : MonoBehaviour
{
    public Transform StarPoint;
   public Vector3 InitalPos;
    public float Speed;
    public bool isFront;
    bool isAtLimit;
    public bool isRight;
    // Start is called before the first frame update
    void Start()
    {
        // The start position is recorded here, so the reset keeps the vehicle's own lane and
        // height.
        InitalPos = transform.localPosition;
        // Replaces any inspector value with 30.
        Speed = 30;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isAtLimit)
        {
            if(!Singleton<Data>.Instance.sessionData.IsCarsBreak())
            {
                // Lerp from p to p + d by t moves d·t: Speed 30 at 60 fps gives t = 0.5, which is
                // half a unit per frame or 30 units per second. Lerp clamps t at 1, so one slow
                // frame moves at most one unit.
                if(isFront)
                    transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + new Vector3(0, 0, 1), Time.deltaTime * Speed);

                else if (isRight)
                    transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition - new Vector3(1, 0, 0), Time.deltaTime * Speed);

                else
                    transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + new Vector3(1, 0, 0), Time.deltaTime * Speed);

            }
       
        }
        else
        {
            // Cleared first, so normal movement resumes on the following frame.
            isAtLimit = false;
            // Side movers, left or right alike, take StarPoint's x; front movers take its z.
            if (isFront)
                transform.localPosition = new Vector3(InitalPos.x, InitalPos.y, StarPoint.localPosition.z);

            else
                transform.localPosition = new Vector3(StarPoint.localPosition.x, InitalPos.y, InitalPos.z);


        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CarLimit")
        {
            isAtLimit = true;


        }
    }
}
