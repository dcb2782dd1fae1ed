/*
 * ColorPickerManager: while enabled, a held pointer over an object with a renderer (raycast
 * through the main camera) takes its colour: the main texture's pixel under the pointer (a quad's
 * local ±0.5 mapped to 0..1) times the material colour.
 */
using UnityEngine;

namespace PRIDALIN
{
    public class ColorPickerManager : MonoBehaviour
    {
        public bool isEnabled;
        public Color DefaultColor = Color.white;
        public Color ColorOfLastValidHittedObject = Color.white;

        static ColorPickerManager instance;

        public static ColorPickerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("ColorPickerManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<ColorPickerManager>();
                }
                return instance;
            }
        }

        public void SetDefaultColor()
        {
            ColorOfLastValidHittedObject = DefaultColor;
        }

        void Update()
        {
            Camera cam = Camera.main;
            RaycastHit hit;
            if (!isEnabled || cam == null || !InputX.GetMouseButton(0)
                || !Physics.Raycast(cam.ScreenPointToRay(InputX.mousePosition), out hit, 10000f))
                return;
            Renderer r = hit.transform.renderer;
            if (r == null || r.sharedMaterial == null)
                return;
            Color color = r.sharedMaterial.color;
            Texture2D texture = r.sharedMaterial.mainTexture as Texture2D;
            if (texture != null)
            {
                Vector3 local = hit.transform.InverseTransformPoint(hit.point);
                color *= texture.GetPixelBilinear(local.x + 0.5f, local.y + 0.5f);
            }
            ColorOfLastValidHittedObject = color;
        }
    }
}
