// Stand-in for the Unity engine: Random (seeded System.Random) and AnimationCurve with Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(1);
        static int currentSeed = 1;

        public static int seed
        {
            get => currentSeed;
            set => InitState(value);
        }

        public static void InitState(int seed)
        {
            currentSeed = seed;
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

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    if (v.sqrMagnitude > 1E-06f) return v.normalized;
                }
            }
        }

        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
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

        public int length => keyList.Count;

        public Keyframe this[int index] => keyList[index];

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < keyList.Count && keyList[i].time < key.time) i++;
            if (i < keyList.Count && keyList[i].time == key.time) return -1;
            keyList.Insert(i, key);
            return i;
        }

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

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        internal AnimationCurve Clone() => new AnimationCurve(keys);
    }
}
