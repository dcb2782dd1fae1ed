/*
 * PRIDALINScrollView: a strip of element quads (the children of content) that the pointer drags
 * along one axis, between bounds measured from the elements' renderers against the camera's view.
 * ButtonXExtension.ProcessInput feeds it presses on its elements and calls the owner's
 * Action_<name>_TouchDown(i) and, for a tap without scrolling, Action_<name>(i).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDALIN
{
    public class PRIDALINScrollView : MonoBehaviour
    {
        public Transform content;
        public bool vertical;

        [HideInInspector] public GameObject LastHittedScrollElement;
        [HideInInspector] public Renderer LastHittedRenderer;

        /// <summary>
        /// The enabled scroll views, which FindByElement searches.
        /// </summary>
        static readonly List<PRIDALINScrollView> active = new List<PRIDALINScrollView>();

        Camera cam;
        float minPos, maxPos, rest;
        bool restKnown;
        Vector2 downPointer, lastPointer;
        bool scrolled;

        Transform Content
        {
            get { return content != null ? content : transform; }
        }

        Transform Frame
        {
            // Positions are compared in the content's parent space, or in world space when the
            // content has no parent.
            get { return Content.parent; }
        }

        public bool HasScrolled
        {
            get { return scrolled; }
        }

        void OnEnable()
        {
            active.Add(this);
        }

        void OnDisable()
        {
            active.Remove(this);
        }

        /// <summary>
        /// Walks up from the hit object until one's parent is the content of an enabled view; e.g.
        /// a hit on a grandchild of content gives the content's child as the element. Null when no
        /// ancestor matches.
        /// </summary>
        internal static PRIDALINScrollView FindByElement(Transform hit, out Transform element)
        {
            for (element = hit; element.parent != null; element = element.parent)
            {
                for (int i = 0; i < active.Count; i++)
                {
                    if (active[i].Content == element.parent)
                        return active[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Binds the camera for later drags, resets the scrolled flag and returns the element's
        /// child index.
        /// </summary>
        internal int TouchDown(Transform element, Vector2 pointer, Camera camera)
        {
            cam = camera;
            RecalulateBounds();
            downPointer = lastPointer = pointer;
            scrolled = false;
            LastHittedScrollElement = element.gameObject;
            LastHittedRenderer = element.renderer;
            int index = 0;
            while (Content.GetChild(index) != element)
                index++;
            return index;
        }

        internal void DragTo(Vector2 pointer)
        {
            // A move of more than 2% of the screen height along the axis from the press point
            // (21.6 pixels on a 1080-high screen) makes it a scroll, which stays set until the
            // next TouchDown.
            if (Mathf.Abs(Along(pointer - downPointer)) > Screen.height * 0.02f)
                scrolled = true;
            // The pointer is mapped onto the content's depth, so the content follows it one to
            // one.
            float delta = Along(PointerToFrame(pointer)) - Along(PointerToFrame(lastPointer));
            lastPointer = pointer;
            SetPosition(Along(Content.localPosition) + delta);
        }

        /// <summary>
        /// How far the content may move for its elements to reach the view's edges (through the camera
        /// of the last touch, else the main one), always including where it is and first was.
        /// </summary>
        public void RecalulateBounds()
        {
            float current = Along(Content.localPosition);
            // The first position ever measured is kept as rest, and the bounds always span both it
            // and the current position.
            if (!restKnown)
                rest = current;
            restKnown = true;
            minPos = Mathf.Min(current, rest);
            maxPos = Mathf.Max(current, rest);
            if (cam == null)
                cam = Camera.main;
            if (cam == null)
                return;
            float lo = float.MaxValue, hi = float.MinValue;
            foreach (Transform element in Content)
            {
                Renderer r = element.renderer;
                Bounds b = r != null ? r.bounds : new Bounds(element.position, Vector3.zero);
                float a = Along(ToFrame(b.min)), c = Along(ToFrame(b.max));
                lo = Mathf.Min(lo, Mathf.Min(a, c));
                hi = Mathf.Max(hi, Mathf.Max(a, c));
            }
            // lo stays above hi only when the content has no children.
            if (lo > hi)
                return;
            float viewA = Along(PointerToFrame(Vector2.zero));
            float viewB = Along(PointerToFrame(new Vector2(Screen.width, Screen.height)));
            // E.g. current 0, view from −5 to 5, elements from −2 to 12: minPos = 0 + 5 − 12 = −7,
            // so the last element can reach the right edge; maxPos stays 0.
            minPos = Mathf.Min(minPos, current + Mathf.Max(viewA, viewB) - hi);
            maxPos = Mathf.Max(maxPos, current + Mathf.Min(viewA, viewB) - lo);
        }

        /// <summary>
        /// Runs the content from where it is to the farther bound over the given seconds.
        /// </summary>
        public void FullScrollAnimation(float duration)
        {
            RecalulateBounds();
            StopAllCoroutines();
            StartCoroutine(Sweep(duration));
        }

        IEnumerator Sweep(float duration)
        {
            float from = Along(Content.localPosition);
            // Heads for the bound farther from the current position; on a tie it takes maxPos.
            float to = from - minPos > maxPos - from ? minPos : maxPos;
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                SetPosition(Mathf.Lerp(from, to, t / duration));
                yield return null;
            }
            // The loop stops before t reaches duration, so the exact end is set here.
            SetPosition(to);
        }

        void SetPosition(float value)
        {
            Vector3 p = Content.localPosition;
            // Every drag and sweep is clamped to the bounds of the last RecalulateBounds.
            value = Mathf.Clamp(value, minPos, maxPos);
            if (vertical)
                p.y = value;
            else
                p.x = value;
            Content.localPosition = p;
        }

        float Along(Vector3 v)
        {
            return vertical ? v.y : v.x;
        }

        Vector3 PointerToFrame(Vector2 pointer)
        {
            // Uses the content's screen depth so that screen points land on the plane of the
            // content.
            float depth = cam.WorldToScreenPoint(Content.position).z;
            return ToFrame(cam.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, depth)));
        }

        Vector3 ToFrame(Vector3 world)
        {
            return Frame != null ? Frame.InverseTransformPoint(world) : world;
        }
    }
}
