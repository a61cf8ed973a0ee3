/*
 * Moves the object back and forth along its own up axis, between its start position and a point
 * two units above it.
 */
using UnityEngine;

public class PingPongObject : MonoBehaviour {

    public Vector3 targetPos;
    public Vector3 startPos;
    bool towards = true;
    public float speed = 0.5f;

    // Use this for initialization
    void Start ()
    {
        startPos = transform.position;
        targetPos = transform.position + transform.up * 2;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (towards)
        {
            transform.position += transform.up * speed * Time.deltaTime;

            // The 0.5 tolerance makes it turn early. It reverses about 1.5 units along, then again
            // about 0.5 units from the start, so it swings between those two points.
            if (Vector3.Distance(transform.position, targetPos) < 0.5f)
            {
                towards = false;
            }
        }
        else
        {
            transform.position -= transform.up * speed * Time.deltaTime;
            if (Vector3.Distance(transform.position, startPos) < 0.5f)
            {
                towards = true;
            }
        }
    }
}
