/*
 * TouchDragManager: drag listeners. A listener pressed by the pointer (raycast through the camera
 * of SetCamera, else the main camera) follows the pointer at its own depth, eased, plus Offset,
 * with the pointer kept inside Drag2DRectNormalized, until release. Objects added as dragging by default follow at once; with
 * the pointer up they ease to TargetOfObjectIfAlwaysDrag. The Transform extensions add and remove.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIDALIN
{
    public class TouchDragManager : MonoBehaviour
    {
        public Rect Drag2DRectNormalized = new Rect(0, 0, 1, 1);
        public Vector3 Offset;
        public Vector3 TargetOfObjectIfAlwaysDrag;
        // world units per second that the dragged objects moved in the last frame
        public float SpeedOfLerp;

        static TouchDragManager instance;
        Camera cam;
        readonly List<Transform> listeners = new List<Transform>();
        // dragged objects; true: ease to TargetOfObjectIfAlwaysDrag while the pointer is up
        readonly Dictionary<Transform, bool> dragging = new Dictionary<Transform, bool>();

        public static TouchDragManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("TouchDragManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<TouchDragManager>();
                }
                return instance;
            }
        }

        public bool isDraggingSomething
        {
            get
            {
                Prune();
                return dragging.Count > 0;
            }
        }

        public void SetCamera(Camera camera)
        {
            cam = camera;
        }

        public void RemoveAllDragListeners()
        {
            listeners.Clear();
            dragging.Clear();
        }

        internal void Add(Transform t, bool dragNow, bool toTargetWhileUp)
        {
            if (!listeners.Contains(t))
                listeners.Add(t);
            if (dragNow)
                dragging[t] = toTargetWhileUp;
        }

        internal void Remove(Transform t)
        {
            listeners.Remove(t);
            dragging.Remove(t);
        }

        void Prune()
        {
            listeners.RemoveAll(t => t == null);
            foreach (Transform t in new List<Transform>(dragging.Keys))
            {
                if (t == null)
                    dragging.Remove(t);
            }
        }

        void Update()
        {
            Prune();
            SpeedOfLerp = 0;
            Camera c = cam != null ? cam : Camera.main;
            if (c == null || InputX.touches.Length > 1)
            {
                if (InputX.GetMouseButtonUp(0))
                    dragging.Clear();
                return;
            }
            Vector2 pointer = InputX.mousePosition;
            if (InputX.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                if (Physics.Raycast(c.ScreenPointToRay(pointer), out hit, 10000f))
                {
                    for (Transform t = hit.transform; t != null; t = t.parent)
                    {
                        if (listeners.Contains(t))
                        {
                            if (!dragging.ContainsKey(t))
                                dragging[t] = false;
                            break;
                        }
                    }
                }
            }
            bool held = InputX.GetMouseButton(0);
            pointer.x = Mathf.Clamp(pointer.x, Drag2DRectNormalized.xMin * Screen.width, Drag2DRectNormalized.xMax * Screen.width);
            pointer.y = Mathf.Clamp(pointer.y, Drag2DRectNormalized.yMin * Screen.height, Drag2DRectNormalized.yMax * Screen.height);
            foreach (KeyValuePair<Transform, bool> d in dragging)
            {
                Vector3 target;
                if (held)
                {
                    float depth = c.WorldToScreenPoint(d.Key.position).z;
                    target = c.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, depth)) + Offset;
                }
                else if (d.Value)
                {
                    target = TargetOfObjectIfAlwaysDrag;
                }
                else
                {
                    continue;
                }
                Vector3 before = d.Key.position;
                d.Key.position = Vector3.Lerp(before, target, Mathf.Min(1f, Time.deltaTime * 15f));
                if (Time.deltaTime > 0)
                    SpeedOfLerp = Mathf.Max(SpeedOfLerp, Vector3.Distance(before, d.Key.position) / Time.deltaTime);
            }
            if (InputX.GetMouseButtonUp(0))
                dragging.Clear();
        }
    }
}

// Global, as the callers without `using PRIDALIN;` (RecordOtherFace) reach these extensions.
public static class TouchDragExtension
{
    public static void AddDragListener(this Transform t)
    {
        PRIDALIN.TouchDragManager.Instance.Add(t, false, false);
    }

    /// <summary>
    /// Dragged at once, until the next release, easing to TargetOfObjectIfAlwaysDrag while the pointer is up.
    /// </summary>
    public static void AddListenerWithIsDraggingByDefault(this Transform t)
    {
        PRIDALIN.TouchDragManager.Instance.Add(t, true, true);
    }

    /// <summary>
    /// Dragged at once, until the next release, staying put while the pointer is up.
    /// </summary>
    public static void AddToCurrentlyDraggingObject(this Transform t)
    {
        PRIDALIN.TouchDragManager.Instance.Add(t, true, false);
    }

    public static void RemoveDragListener(this Transform t)
    {
        PRIDALIN.TouchDragManager.Instance.Remove(t);
    }
}
