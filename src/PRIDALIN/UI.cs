/*
 * UI: screen sizes and their inverses, the on-screen pixel rect of a quad, a camera screenshot,
 * and the Rect extension that turns a pixel rect into 0..1 screen fractions.
 */
using UnityEngine;

namespace PRIDALIN
{
    public static class UI
    {
        public static float screenWidth
        {
            get { return Screen.width; }
        }

        public static float screenHeight
        {
            get { return Screen.height; }
        }

        public static float inverseScreenWidth
        {
            get { return 1f / Screen.width; }
        }

        public static float inverseScreenHeight
        {
            get { return 1f / Screen.height; }
        }

        public static float aspectRatio
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>
        /// Pixel rect enclosing the quad's four corners (local ±0.5) as the camera sees them.
        /// </summary>
        public static Rect FindRectFromQuad(Transform quad, Camera cam)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, 0);
                Vector3 p = cam.WorldToScreenPoint(quad.TransformPoint(corner));
                minX = Mathf.Min(minX, p.x);
                minY = Mathf.Min(minY, p.y);
                maxX = Mathf.Max(maxX, p.x);
                maxY = Mathf.Max(maxY, p.y);
            }
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public static Rect NormalizedToScreen(this Rect pixels)
        {
            return new Rect(pixels.x * inverseScreenWidth, pixels.y * inverseScreenHeight,
                pixels.width * inverseScreenWidth, pixels.height * inverseScreenHeight);
        }

        /// <summary>
        /// Renders the camera into a screen-sized render texture and returns its pixels.
        /// </summary>
        public static Texture2D TakeScreenShot(Camera cam)
        {
            int width = Screen.width, height = Screen.height;
            RenderTexture renderTex = new RenderTexture(width, height, 24);
            RenderTexture previousTarget = cam.targetTexture;
            cam.targetTexture = renderTex;
            cam.Render();
            RenderTexture.active = renderTex;
            Texture2D shot = new Texture2D(width, height, TextureFormat.ARGB32, false);
            shot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            shot.Apply();
            cam.targetTexture = previousTarget;
            RenderTexture.active = null;
            Object.Destroy(renderTex);
            return shot;
        }
    }
}
