/*
 * Defines a touch button that calls methods by name, on behaviours set in the inspector, on press,
 * release and click, and gives press feedback. A press runs Active and a release runs Normal. In
 * Colour mode each of these is a coroutine easing the material colour, and the shared
 * isAnimatingToNormal flag lets the newer coroutine end the older one's loop. In Scale mode each
 * starts an Animation2D tween, to targetScale on press or back to the scale read at Start on
 * release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDALIN;

namespace PRIDALIN
{
    /// <summary>
    /// One handler entry: eventDelegate receives MethodToCall through MonoBehaviour.Invoke, during
    /// the phase set by currentEventMode.
    /// </summary>
    [System.Serializable]
    public class MonobehaviourEventCaller
    {
        public enum EventMode
        {
            TouchDown, TouchUp, Click
        }

        public MonoBehaviour eventDelegate;
        public EventMode currentEventMode;
        public string MethodToCall;
        public int functionIndex;
        public List<string> listOfFunctions = new List<string>();
    }
}

namespace PRIDALIN
{
    public class ButtonXX : MonoBehaviour
    {
        public enum AnimationMode
        {
            None, Scale, Colour
        }

        public AnimationMode animationMode;

        // btn behaviours
        public List<MonobehaviourEventCaller> monobehaviourEventCaller = new List<MonobehaviourEventCaller>();
       
        // animation properties
        public Color normalColor = Color.white;
        public Color activeColor = Color.white;
        public PRIDALINAnimationCurve scaleAnimCurve = new PRIDALINAnimationCurve();
        public Vector3 targetScale = Vector3.one;
        private Material myMaterial;
        private Transform myTransform;     
        private Vector3 normalScale;
        private bool isAnimatingToNormal = false;

        /// <summary>
        /// Needed because Color.Lerp with t = deltaTime*10 only approaches its target. At 60 fps
        /// each frame closes a sixth of the gap, so a full 0-to-1 change takes about 51 frames to
        /// come within 0.0001.
        /// </summary>
        private bool ColorSimilar(Color a, Color b)
        {
            Color c = a - b;                   
            if (Mathf.Abs(c.r) > 0.0001f || Mathf.Abs(c.g) > 0.0001f || Mathf.Abs(c.b) > 0.0001f || Mathf.Abs(c.a) > 0.0001f)
                return false;
            return true;
        }

        // Use this for initialization
        void Start()
        {
            // The material, transform and rest scale are cached only when a renderer exists, so
            // both animation modes depend on one.
            if (renderer)
            {
                myMaterial = renderer.material;
                myTransform = transform;
                normalScale = myTransform.localScale;
            }
        }

        IEnumerator Normal()
        {
            if (animationMode == AnimationMode.Colour)
            {
                if (myMaterial)
                {
                    do
                    {
                        myMaterial.color = Color.Lerp(myMaterial.color, normalColor, Time.deltaTime * 10);
                        yield return new WaitForEndOfFrame();
                    } while (!ColorSimilar(myMaterial.color, normalColor) && isAnimatingToNormal);
                }
            }
            else if (animationMode == AnimationMode.Scale)
            {
                // Clears Animation2D work on the transform before starting the tween back to
                // normalScale.
                Animation2D.StopAndRemoveAllAnimations(myTransform);
                Animation2D.DoAnimate(myTransform, normalScale, Animation2D.AnimationMode.Scale, false, 0, scaleAnimCurve, 0.2f, Vector3.one);
            }
        }

        IEnumerator Active()
        {           
            if (animationMode == AnimationMode.Colour)
            {
                if (myMaterial)
                {                
                    do
                    {
                        myMaterial.color = Color.Lerp(myMaterial.color, activeColor, Time.deltaTime * 10);
                        yield return new WaitForEndOfFrame();
                    } while (!ColorSimilar(myMaterial.color, activeColor) && !isAnimatingToNormal);
                }
            }
            else if (animationMode == AnimationMode.Scale)
            {               
                Animation2D.StopAndRemoveAllAnimations(myTransform);
                Animation2D.DoAnimate(myTransform, targetScale, Animation2D.AnimationMode.Scale, false, 0, scaleAnimCurve, 0.2f, Vector3.one);
            }
        }

        /// <summary>
        /// Unity calls OnMouseUp on any release after a press on this collider, but calls
        /// OnMouseUpAsButton only if the release is over it. TouchUp handlers therefore run even
        /// when the pointer has slid off; Click handlers do not.
        /// </summary>
        void OnMouseUp()
        {
            for (int i = 0; i < monobehaviourEventCaller.Count; i++)
            {
                MonobehaviourEventCaller monobehaviourEvent = monobehaviourEventCaller[i];
                if (monobehaviourEvent.currentEventMode == MonobehaviourEventCaller.EventMode.TouchUp)
                {
                    // Invoke with a delay of 0 schedules the named call rather than making it
                    // before this method returns.
                    monobehaviourEvent.eventDelegate.Invoke(monobehaviourEvent.MethodToCall, 0);
                }
            }
            // Set before the coroutine starts, so a running Active loop sees it at its next check
            // and stops.
            isAnimatingToNormal = true;
            StartCoroutine(Normal());
        }

        void OnMouseDown()
        {
            for (int i = 0; i < monobehaviourEventCaller.Count; i++)
            {
                MonobehaviourEventCaller monobehaviourEvent = monobehaviourEventCaller[i];
                if (monobehaviourEvent.currentEventMode == MonobehaviourEventCaller.EventMode.TouchDown)
                {
                    monobehaviourEvent.eventDelegate.Invoke(monobehaviourEvent.MethodToCall, 0);
                }
            }
            isAnimatingToNormal = false;
            StartCoroutine(Active());
        }

        void OnMouseUpAsButton()
        {
            for (int i = 0; i < monobehaviourEventCaller.Count; i++)
            {
                MonobehaviourEventCaller monobehaviourEvent = monobehaviourEventCaller[i];
                if (monobehaviourEvent.currentEventMode == MonobehaviourEventCaller.EventMode.Click)
                {
                    monobehaviourEvent.eventDelegate.Invoke(monobehaviourEvent.MethodToCall, 0);
                }
            }
        }
    }
   }
