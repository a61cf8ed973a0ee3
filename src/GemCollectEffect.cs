/*
 * Slides a collected gem over 0.5 time toward the world point under the top-left screen corner of
 * the camera tagged AnotherMainCamera, then destroys it.
 */
using System.Collections;
using UnityEngine;

public class GemCollectEffect : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(MoveTo());
    }

    private IEnumerator MoveTo()
    {
        float elapsed = 0;
        float duration = 0.5f;

        Vector3 initPos = transform.position;

        Camera cam = GameObject.FindGameObjectWithTag("AnotherMainCamera").GetComponent<Camera>();

        while (elapsed < duration)
        {
            // The target is recomputed every frame, so the gem tracks camera movement.
            transform.position = Vector3.Lerp(initPos, cam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)), elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        Destroy(gameObject);

        yield return null;
    }
}
