using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small shared routines: delayed calls, number mapping, and the coroutines that animate counters,
/// scales and shakes.
/// </summary>
public static class Helper
{
    public enum Axis
    {
        XY
    }

    /// <summary>
    /// Runs the action after the delay in game time, on a coroutine of the owner, so the owner's
    /// StopAllCoroutines cancels it.
    /// </summary>
    public static Coroutine Execute(MonoBehaviour owner, Action action, float delay)
    {
        return owner.StartCoroutine(ExecuteAfter(action, delay));
    }

    static IEnumerator ExecuteAfter(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    public static void SafeDestroy(GameObject obj)
    {
        if (obj != null)
            UnityEngine.Object.Destroy(obj);
    }

    /// <summary>
    /// Linear and unclamped; inMin may be above inMax.
    /// </summary>
    public static float Map(float inMin, float inMax, float outMin, float outMax, float value)
    {
        return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
    }

    public static bool IsBetween(float value, float min, float max)
    {
        return value >= min && value <= max;
    }

    public static T GetRandom<T>(T[] items)
    {
        return items[UnityEngine.Random.Range(0, items.Length)];
    }

    public static T ToEnum<T>(string value) where T : struct
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// Scales the target by the curve over the duration and leaves it at its starting scale.
    /// </summary>
    public static IEnumerator ScaleAnimation(Transform target, float duration, AnimationCurve curve)
    {
        Vector3 start = target.localScale;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            target.localScale = start * curve.Evaluate(t / duration);
            yield return null;
        }
        target.localScale = start;
    }

    /// <summary>
    /// Counts the text from one number to another; the last text is prefix + to + postfix.
    /// </summary>
    public static IEnumerator CountTo(Text text, int from, int to, float duration, string prefix = null, string postfix = null)
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            text.text = prefix + Mathf.RoundToInt(Mathf.Lerp(from, to, t / duration)) + postfix;
            yield return null;
        }
        text.text = prefix + to + postfix;
    }

    /// <summary>
    /// Moves the target randomly by up to magnitude on the axes for the duration; with restore it
    /// ends where it started.
    /// </summary>
    public static IEnumerator Shake(Transform target, float duration, float magnitude, Axis axis, bool restore)
    {
        Vector3 start = target.localPosition;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            target.localPosition = start + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * magnitude;
            yield return null;
        }
        if (restore)
            target.localPosition = start;
    }
}
