/*
 * PRIDALINPaintViewTest: a white canvas quad that fills a camera's view just in front of it; the
 * held pointer paints round dots along its path into the canvas texture.
 */
using UnityEngine;

namespace PRIDALIN
{
    /// <summary>
    /// Made on first use of Instance; Update paints nothing until ShowPaintView has made the view.
    /// </summary>
    public class PRIDALINPaintViewTest : MonoBehaviour
    {
        static PRIDALINPaintViewTest instance;
        GameObject view;
        Texture2D canvas;
        Vector2 lastPoint;
        bool painting;

        public static PRIDALINPaintViewTest Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("PRIDALINPaintViewTest");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<PRIDALINPaintViewTest>();
                }
                return instance;
            }
        }

        public void ShowPaintView(Camera cam)
        {
            // The canvas sits one world unit in front of the camera.
            const float depth = 1f;
            GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            quad.name = "PaintView";
            // Without its collider the quad does not catch the raycasts of buttons or the colour
            // picker.
            Destroy(quad.collider);
            Vector3 low = cam.ScreenToWorldPoint(new Vector3(0, 0, depth));
            Vector3 high = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, depth));
            quad.transform.position = (low + high) * 0.5f;
            quad.transform.rotation = cam.transform.rotation;
            quad.transform.parent = cam.transform;
            // The primitive quad is one unit square, so scaling it by the view's size in camera
            // space makes it fill the view exactly.
            Vector3 size = cam.transform.InverseTransformPoint(high) - cam.transform.InverseTransformPoint(low);
            quad.transform.localScale = new Vector3(size.x, size.y, 1);
            // The canvas has half the screen's resolution, which is why Update halves the pointer
            // position.
            canvas = new Texture2D(Screen.width / 2, Screen.height / 2, TextureFormat.ARGB32, false);
            Color[] white = new Color[canvas.width * canvas.height];
            for (int i = 0; i < white.Length; i++)
                white[i] = Color.white;
            canvas.SetPixels(white);
            canvas.Apply();
            quad.renderer.material.mainTexture = canvas;
            view = quad;
        }

        void Update()
        {
            if (view == null || !InputX.GetMouseButton(0))
            {
                painting = false;
                return;
            }
            Vector2 point = InputX.mousePosition * 0.5f;
            // On the first held frame the stroke starts where it is and leaves one dot; later
            // frames join the last point to this one.
            Vector2 from = painting ? lastPoint : point;
            // One dot per canvas pixel of distance; e.g. from (10,10) to (16,18) is 10 pixels,
            // giving 11 dots.
            int steps = Mathf.Max(1, (int)Vector2.Distance(from, point));
            for (int i = 0; i <= steps; i++)
                Dot(Vector2.Lerp(from, point, (float)i / steps));
            // Applying once per frame, after all dots, uploads every pixel change together.
            canvas.Apply();
            lastPoint = point;
            painting = true;
        }

        void Dot(Vector2 centre)
        {
            const int radius = 3;
            for (int y = -radius; y <= radius; y++)
            {
                for (int x = -radius; x <= radius; x++)
                {
                    int px = (int)centre.x + x, py = (int)centre.y + y;
                    // The disc test with radius 3 keeps 29 of the 49 pixels; pixels off the canvas
                    // are skipped.
                    if (x * x + y * y <= radius * radius && px >= 0 && py >= 0 && px < canvas.width && py < canvas.height)
                        canvas.SetPixel(px, py, Color.black);
                }
            }
        }
    }
}
