/*
 * Reads one color per line of the text asset as comma-separated 0–255 red, green, blue values and
 * writes each one out as a 1x1 opaque PNG in a ColorTextures folder, named by its zero-based line
 * index.
 */
using UnityEngine;
using System.IO;

public class CreateColorThumbs : MonoBehaviour
{
    public TextAsset clrData;
    private Color[] colors;
    
    // Use this for initialization
    void Start ()
    {
        string[] lines=clrData.text.Trim().Split('\n');
        colors=new Color[lines.Length];
        // Relative path, so the folder is created under the process's working directory.
        string foldername="ColorTextures/";
        if (!Directory.Exists(foldername))
        {
            Directory.CreateDirectory(foldername);
        }
        for (int i=0; i<colors.Length; i++)
        {
            string[] channels=lines[i].Split(',');
            // Each channel is divided by 255 to map it into Unity's 0–1 range, so a line
            // "255,128,0" gives (1, 0.502, 0, 1).
            colors[i] = new Color(float.Parse(channels[0])/255f, float.Parse(channels[1])/255f, float.Parse(channels[2])/255f, 1f);
            Texture2D newTex=new Texture2D(1, 1, TextureFormat.ARGB32, false);
            newTex.SetPixel(0, 0, colors[i]);
            newTex.Apply();
            File.WriteAllBytes(foldername+"Color_"+i.ToString("D2")+".png", newTex.EncodeToPNG());
            Destroy(newTex);
        }
    }
    
}
