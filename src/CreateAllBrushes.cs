using UnityEngine;
using System.IO;

public class CreateAllBrushes : MonoBehaviour {

    public TextAsset colorCodes;
    public Texture2D BrushHandle, Brush;

	// Use this for initialization
	void Start () {
        if (!Directory.Exists("Brushes")) Directory.CreateDirectory("Brushes");
        string path = "Brushes/";

        string[] columns = colorCodes.text.Split('\n');

        string cd = string.Empty;

        for (int i = 0; i < columns.Length; i++)
        {
            string[] colors = columns[i].Split(',');
            if (colors.Length < 3) continue;
            Color N = new Color(float.Parse(colors[0]) / 255, float.Parse(colors[1]) / 255, float.Parse(colors[2]) / 255, 1);

            cd += "new Color(" + N.r + "f," + N.g + "f," + N.b + "f,1f),\n";
        }

        print(cd);
    }

    Color ColorMultiply(Color c1, Color c2)
    {
        return new Color(c1.r * c2.r, c1.g * c2.g, c1.b * c2.b, c1.a * c2.a);
    }

    Color AddOnlyIfAlpha(Color c1, Color c2)
    {
        if(c2.a != 0)
            c1 = c2;
        return c1;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
