/*
 * PRIDALINAnimationCurve: a serializable wrapper of a Unity AnimationCurve that Animation2D
 * evaluates with progress 0..1 (after CorrectBrivaZoCurve); a curve without keys runs linear.
 */
using UnityEngine;

namespace PRIDALIN
{
    [System.Serializable]
    public class PRIDALINAnimationCurve
    {
        public AnimationCurve curve;

        public PRIDALINAnimationCurve()
        {
            curve = new AnimationCurve();
        }

        public PRIDALINAnimationCurve(AnimationCurve curve)
        {
            this.curve = curve;
        }

        // Rescales the key times to 0..1, values kept (tangents scaled so the shape stays).
        public void CorrectBrivaZoCurve()
        {
            if (curve == null || curve.length < 2)
                return;
            Keyframe[] keys = curve.keys;
            float t0 = keys[0].time, span = keys[keys.Length - 1].time - t0;
            if (span <= 0)
                return;
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i].time = (keys[i].time - t0) / span;
                keys[i].inTangent *= span;
                keys[i].outTangent *= span;
            }
            curve.keys = keys;
        }

        public float Evaluate(float p)
        {
            return curve == null || curve.length == 0 ? p : curve.Evaluate(p);
        }
    }
}
