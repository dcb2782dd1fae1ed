// Stand-in for Unity's AnimationCurve and Keyframe (UnityEngine): keys evaluated by Hermite interpolation, clamped at the ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> k = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys
        {
            get => k.ToArray();
            set { k = new List<Keyframe>(value ?? new Keyframe[0]); k.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => k.Count;
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) =>
            new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));

        public float Evaluate(float t)
        {
            int n = k.Count;
            if (n == 0) return 0;
            // Times outside the keys always give the end key's value in this stub; Unity's curve
            // applies its preWrapMode and postWrapMode, which can also loop or ping-pong.
            if (t <= k[0].time) return k[0].value;
            if (t >= k[n - 1].time) return k[n - 1].value;
            int i = 1;
            while (k[i].time < t) i++;
            Keyframe a = k[i - 1], b = k[i];
            float dt = b.time - a.time;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                 + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }
}
