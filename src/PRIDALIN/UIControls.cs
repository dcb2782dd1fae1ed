/*
 * UIControls: two-finger gestures on the current listener. Two touches whose midpoint starts
 * inside InRect (0..1 screen fractions) scale it by the change of their distance (a screen width
 * of spread adds ScaleFactor to its x scale, y kept in proportion) and turn it by the change of
 * their angle.
 */
using UnityEngine;

namespace PRIDALIN
{
    public class UIControls : MonoBehaviour
    {
        public static float ScaleFactor = 1f;
        public static Rect InRect = new Rect(0, 0, 1, 1);

        static UIControls instance;
        static Camera cam;
        static Transform current;
        bool pinching;
        float lastDistance, lastAngle;

        public static void SetCamera(Camera camera)
        {
            cam = camera;
        }

        internal static void Listen(Transform t)
        {
            current = t;
            if (instance == null)
            {
                GameObject go = new GameObject("UIControls");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UIControls>();
            }
        }

        internal static void Forget(Transform t)
        {
            if (current == t)
                current = null;
        }

        static bool Inside(Vector2 pixel)
        {
            return InRect.Contains(new Vector2(pixel.x * UI.inverseScreenWidth, pixel.y * UI.inverseScreenHeight));
        }

        void Update()
        {
            Touch[] touches = InputX.touches;
            if (current == null || touches.Length < 2)
            {
                pinching = false;
                return;
            }
            Vector2 a = touches[0].position, b = touches[1].position;
            float distance = Vector2.Distance(a, b);
            float angle = Mathf.Atan2(b.y - a.y, b.x - a.x) * Mathf.Rad2Deg;
            if (!pinching || touches[0].phase == TouchPhase.Began || touches[1].phase == TouchPhase.Began)
            {
                pinching = Inside((a + b) * 0.5f);
            }
            else
            {
                Vector3 s = current.localScale;
                float k = 1f + (distance - lastDistance) * UI.inverseScreenWidth * ScaleFactor / Mathf.Max(Mathf.Abs(s.x), 0.0001f);
                k = Mathf.Max(k, 0.01f);
                current.localScale = new Vector3(s.x * k, s.y * k, s.z);
                float turn = Mathf.DeltaAngle(lastAngle, angle);
                if (cam != null && Vector3.Dot(cam.transform.forward, current.forward) < 0)
                    turn = -turn;
                Vector3 e = current.localEulerAngles;
                e.z += turn;
                current.localEulerAngles = e;
            }
            lastDistance = distance;
            lastAngle = angle;
        }
    }
}

// Global, as the callers without `using PRIDALIN;` (RecordOtherFace) reach these extensions.
public static class UIControlsExtension
{
    public static void AddScaleAndRotateListener(this Transform t)
    {
        PRIDALIN.UIControls.Listen(t);
    }

    public static void RemoveCurrentListner(this Transform t)
    {
        PRIDALIN.UIControls.Forget(t);
    }
}
