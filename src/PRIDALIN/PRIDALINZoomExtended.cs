/*
 * PRIDALINZoomExtended: eases an orthographic camera's size and its x, y position (z kept) to
 * new values over a duration, stepped by the Animation2D runner.
 */
using UnityEngine;
using System.Collections;

namespace PRIDALIN
{
    public static class PRIDALINZoomExtended
    {
        public static void DoZoom(Camera cam, float size, Vector3 position, float duration)
        {
            Animation2D.Runner.StartCoroutine(Zoom(cam, size, position, duration));
        }

        static IEnumerator Zoom(Camera cam, float size, Vector3 position, float duration)
        {
            float size0 = cam.orthographicSize, time = 0, k = 0;
            Vector3 position0 = cam.transform.position;
            position.z = position0.z;
            while (k < 1)
            {
                yield return null;
                if (cam == null)
                    yield break;
                time += Time.deltaTime;
                k = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
                float e = k * k * (3 - 2 * k);
                cam.orthographicSize = size0 + (size - size0) * e;
                cam.transform.position = position0 + (position - position0) * e;
            }
        }
    }
}
