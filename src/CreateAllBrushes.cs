/*
 * Turns each comma-separated line of the assigned text asset into a Color. The 0–255 channels are
 * scaled to 0–1, and all colours are printed as C# Color initializer source.
 */
using UnityEngine;
using System.IO;

public class CreateAllBrushes : MonoBehaviour {

    public TextAsset colorCodes;
    public Texture2D BrushHandle, Brush;

	// Use this for initialization
	void Start () {
        if (!Directory.Exists("Brushes")) Directory.CreateDirectory("Brushes");
        string path = "Brushes/";

        string[] lines = colorCodes.text.Split('\n');

        string code = string.Empty;

        for (int i = 0; i < lines.Length; i++)
        {
            string[] channels = lines[i].Split(',');
            if (channels.Length < 3) continue;
            // Example: the line "255,128,0" gives Color(1, 0.502, 0, 1).
            Color color = new Color(float.Parse(channels[0]) / 255, float.Parse(channels[1]) / 255, float.Parse(channels[2]) / 255, 1);

            // A float prints without an "f" suffix, so one is added after each channel.
            code += "new Color(" + color.r + "f," + color.g + "f," + color.b + "f,1f),\n";
        }

        print(code);
    }

    Color ColorMultiply(Color c1, Color c2)
    {
        // Multiplies component by component, alpha included.
        return new Color(c1.r * c2.r, c1.g * c2.g, c1.b * c2.b, c1.a * c2.a);
    }

    Color AddOnlyIfAlpha(Color c1, Color c2)
    {
        // Returns c2 whenever its alpha is nonzero; otherwise returns c1 unchanged.
        if(c2.a != 0)
            c1 = c2;
        return c1;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
