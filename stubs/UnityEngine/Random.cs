// Stand-in for the Unity engine: Random (seeded System.Random) and AnimationCurve with Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Starts from a fixed seed, so runs repeat unless InitState is called; Unity seeds from a
        /// varying value at startup.
        /// </summary>
        static System.Random rng = new System.Random(1);

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // A value in [0, 1], both ends included as in Unity.
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Integer range excludes the top; with max below min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + rng.Next(maxExclusive - minInclusive);
            if (minInclusive > maxExclusive) return minInclusive - rng.Next(minInclusive - maxExclusive);
            return minInclusive;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Evaluates straight lines between keys, clamped to the first and last key outside them.
    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get => keyList.ToArray();
            set
            {
                keyList = new List<Keyframe>(value ?? new Keyframe[0]);
                keyList.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        /// <summary>
        /// Unity blends neighbouring keys along a curve shaped by their tangents, so between keys
        /// its results differ from these straight lines.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keyList.Count == 0) return 0f;
            if (time <= keyList[0].time) return keyList[0].value;
            Keyframe last = keyList[keyList.Count - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < keyList.Count; i++)
            {
                Keyframe a = keyList[i - 1], b = keyList[i];
                if (time <= b.time)
                {
                    float span = b.time - a.time;
                    if (span <= 0f) return b.value;
                    return a.value + (b.value - a.value) * ((time - a.time) / span);
                }
            }
            return last.value;
        }

        internal AnimationCurve Clone() => new AnimationCurve(keys);
    }
}
