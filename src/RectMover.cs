/*
 * Keeps two positions and caches its RectTransform in Awake; Toggle has an empty body.
 */
using UnityEngine;
using TeltaNex;

public class RectMover : MonoBehaviour
{
    public Vector2 pos1;
    public Vector2 pos2;

    RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void Toggle()
    {
    }

}
