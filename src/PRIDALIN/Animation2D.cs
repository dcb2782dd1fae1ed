/*
 * Animation2D: tweens of a transform's position, local position, local euler angles or local
 * scale toward a target, shaped by a PRIDALINAnimationCurve and stepped every frame by a runner
 * behaviour that creates itself on first use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PRIDALIN
{
    public static class Animation2D
    {
        // Grouped by property: world position, local position, local euler angles, local scale.
        public enum AnimationMode
        {
            /// <summary>
            /// Kind compares values by their declared order, so inserting or moving a value changes
            /// which property every later mode drives.
            /// </summary>
            Default, NoPartMove, POSITION, MoveAndScale,
            MoveLocal, LocalPosition, PositionXY, OnePartMove, UPDOWN, Anchor2D, EaseIn, EaseOut,
            Rotate, LocalEulers, Transform3D, RotateBy1,
            Scale, LocalScale, PopOut, ScaleOnly, FROM_CURRENT, Scale2D, DelayedScaleFromZero
        }

        static Animation2DRunner runner;

        /// <summary>
        /// The runner lives on a GameObject kept across scene loads, so tweens keep stepping after
        /// LoadLevel; if that object is destroyed, the next access builds a new one.
        /// </summary>
        internal static Animation2DRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject go = new GameObject("Animation2D");
                    Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<Animation2DRunner>();
                }
                return runner;
            }
        }

        /// <summary>
        /// Only raises the list capacity, never lowers it.
        /// </summary>
        public static void CacheAnimation2D(int count)
        {
            if (Runner.anims.Capacity < count)
                Runner.anims.Capacity = count;
        }

        public static void DoAnimate(this Transform t, Vector3 target, AnimationMode mode, bool loop, float delay, PRIDALINAnimationCurve curve, float duration)
        {
            DoAnimate(t, target, mode, loop, delay, curve, duration, Vector3.one);
        }

        /// <summary>
        /// A zero part of axes leaves that axis untouched; PositionXY always drops z. The target
        /// goes into both to and by, and by is read only by RotateBy1 as an offset.
        /// </summary>
        public static void DoAnimate(this Transform t, Vector3 target, AnimationMode mode, bool loop, float delay, PRIDALINAnimationCurve curve, float duration, Vector3 axes)
        {
            if (mode == AnimationMode.PositionXY)
                axes.z = 0;
            // Tweens on the same transform are not merged; both run, and the one later in the list
            // writes last each frame.
            Runner.anims.Add(new Anim { t = t, to = target, by = target, mode = mode, loop = loop, delay = delay, curve = curve, duration = duration, axes = axes });
        }

        public static void StopAndRemoveAllAnimations(this Transform t)
        {
            Runner.anims.RemoveAll(a => a.t == t);
        }

        internal class Anim
        {
            public Transform t;
            public Vector3 from, to, by, axes;
            public AnimationMode mode;
            public bool loop, started;
            public float delay, duration, time;
            public PRIDALINAnimationCurve curve;

            /// <summary>
            /// 0 is world position, 1 local position, 2 local euler angles, 3 local scale.
            /// </summary>
            int Kind { get { return mode <= AnimationMode.MoveAndScale ? 0 : mode <= AnimationMode.EaseOut ? 1 : mode <= AnimationMode.RotateBy1 ? 2 : 3; } }

            Vector3 Get()
            {
                switch (Kind)
                {
                    case 0: return t.position;
                    case 1: return t.localPosition;
                    case 2: return t.localEulerAngles;
                    default: return t.localScale;
                }
            }

            void Set(Vector3 v)
            {
                switch (Kind)
                {
                    case 0: t.position = v; break;
                    case 1: t.localPosition = v; break;
                    case 2: t.localEulerAngles = v; break;
                    default: t.localScale = v; break;
                }
            }

            // Takes the start value; angles turn the short way, RotateBy1 turns by its angle.
            void Begin()
            {
                // For rotations, from is moved to the side nearest to: from 350 to 10, DeltaAngle
                // gives 20, so from becomes -10 and the turn passes through 0.
                from = Get();
                if (mode == AnimationMode.RotateBy1)
                    to = from + by;
                else if (Kind == 2)
                    for (int i = 0; i < 3; i++)
                        from[i] = to[i] - Mathf.DeltaAngle(from[i], to[i]);
            }

            void Apply(float p)
            {
                float c = curve != null ? curve.Evaluate(p) : p;
                // Rotations rebuild from the start angles; other kinds keep the current values on
                // skipped axes.
                Vector3 v = Kind == 2 ? from : Get();
                for (int i = 0; i < 3; i++)
                    if (axes[i] != 0)
                        v[i] = from[i] * (1 - c) + to[i] * c;
                Set(v);
            }

            // Returns false when the animation has ended. A loop replays from the first start value;
            // RotateBy1 starts each cycle from the current angles.
            public bool Step(float dt)
            {
                if (t == null)
                    return false;
                time += dt;
                if (time < delay)
                    return true;
                if (!started)
                {
                    Begin();
                    started = true;
                }
                // With delay 0.1, duration 0.5 and time 0.35, p is 0.5; a zero duration jumps
                // straight to the end.
                float p = duration > 0 ? (time - delay) / duration : 1;
                if (p < 1)
                {
                    Apply(p);
                    return true;
                }
                // The last frame always lands exactly on the target, whatever the overshoot.
                Apply(1);
                if (!loop)
                    return false;
                // Subtracting duration leaves time past the delay, so the delay plays only once
                // and any overshoot carries into the next cycle.
                time = duration > 0 ? time - duration : delay;
                if (mode == AnimationMode.RotateBy1)
                    Begin();
                return true;
            }
        }
    }

    public class Animation2DRunner : MonoBehaviour
    {
        internal List<Animation2D.Anim> anims = new List<Animation2D.Anim>();

        void Update()
        {
            float dt = Time.deltaTime;
            // Finished tweens and those whose transform was destroyed are dropped in the same pass
            // that steps them.
            anims.RemoveAll(a => !a.Step(dt));
        }
    }
}
