// Stand-in for Unity's Camera (UnityEngine): perspective and orthographic projection; Render only clears to the background colour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        float asp = -1;
        public float depth, fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
        public float aspect { get => asp > 0 ? asp : pixelRect.width / pixelRect.height; set => asp = value; }
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        // Enabled cameras of active objects, lowest depth first (stable).
        public static Camera[] allCameras
        {
            get
            {
                var l = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (o is Camera c && c != null && c.enabled && c.gameObject.activeInHierarchy) l.Add(c);
                return l.OrderBy(c => c.depth).ToArray();
            }
        }
        public static Camera main => Array.Find(allCameras, c => c.gameObject.tag == "MainCamera");

        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(c.z);
            return new Vector3(c.x / (hh * aspect) * 0.5f + 0.5f, c.y / hh * 0.5f + 0.5f, c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z);
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * hh * aspect, (v.y - 0.5f) * 2 * hh, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        // The ray starts on the near plane.
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(a, orthographic ? transform.rotation * Vector3.forward : a - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));

        /// <summary>
        /// Only clears the camera's viewport to its background colour and draws no objects, while
        /// Unity renders the scene.
        /// </summary>
        public void Render()
        {
            // Skybox clearing fills with the background colour too, where Unity draws the skybox.
            if (clearFlags != CameraClearFlags.Depth && clearFlags != CameraClearFlags.Nothing)
                (targetTexture ?? RenderTexture.Screen).Fill(backgroundColor, pixelRect);
        }
        // The screen's plain render: black, then each screen camera by depth.
        internal static RenderTexture RenderScreen()
        {
            RenderTexture s = RenderTexture.Screen;
            s.Fill(Color.black, new Rect(0, 0, s.width, s.height));
            foreach (Camera c in allCameras) if (c.targetTexture == null) c.Render();
            return s;
        }
        // Whether a world box overlaps the view volume (a box reaching behind a perspective camera counts if it reaches in front).
        internal bool Sees(Bounds b)
        {
            float x0 = float.MaxValue, y0 = x0, z0 = x0, x1 = float.MinValue, y1 = x1, z1 = x1;
            bool behind = false;
            for (int i = 0; i < 8; i++)
            {
                Vector3 v = WorldToViewportPoint(b.Corner(i));
                if (!orthographic && v.z <= 0) { behind = true; continue; }
                x0 = Math.Min(x0, v.x); x1 = Math.Max(x1, v.x); y0 = Math.Min(y0, v.y); y1 = Math.Max(y1, v.y); z0 = Math.Min(z0, v.z); z1 = Math.Max(z1, v.z);
            }
            if (behind) return z1 >= nearClipPlane;
            return z1 >= nearClipPlane && z0 <= farClipPlane && x1 >= 0 && x0 <= 1 && y1 >= 0 && y0 <= 1;
        }
    }
}
