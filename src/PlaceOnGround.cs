/*
 * Once at Start, casts a ray up to 20 units along the object's local down axis, against the mask
 * layers. On a hit, it sets the world height to 0.5 above the hit point and keeps x and z.
 */
using UnityEngine;

public class PlaceOnGround : MonoBehaviour {

    public LayerMask mask;

    // Use this for initialization
    void Start () {

        Ray ray = new Ray(transform.position, -transform.up);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 20f, mask) && hit.collider != null)        
        {
            transform.position = new Vector3(transform.position.x, hit.point.y + 0.5f, transform.position.z);
        }
    }
}
