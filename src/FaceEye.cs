/*
 * Replaces this object's texture with an edge map. Each texel becomes a grey value equal to the
 * summed RGB distance to its up to four neighbours, so flat areas go black and sharp colour
 * changes go bright. Reads always come from the original and writes go to a copy, so earlier
 * results never affect later texels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FaceEye : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		
		// The cast throws if mainTexture is not a Texture2D.
		Texture2D myTex = (Texture2D)renderer.sharedMaterial.mainTexture;
		Texture2D newTex = new Texture2D(myTex.width, myTex.height, TextureFormat.ARGB32, false);
		newTex.SetPixels(myTex.GetPixels());
		newTex.Apply();
		for(int x = 0;x < myTex.width;x++)
		{
			for(int y = 0;y < myTex.height;y++)
			{
				List<Color> colors = new List<Color>();
				if(x > 0)
				{
					colors.Add(myTex.GetPixel(x - 1, y));
				}
				if(y > 0)
				{
					colors.Add(myTex.GetPixel(x, y - 1));
				}
				if(x < myTex.width - 1)
				{
					colors.Add(myTex.GetPixel(x + 1, y));
				}
				
				if(y < myTex.height - 1)
				{
					colors.Add(myTex.GetPixel(x, y + 1));
				}
				Color currentC = myTex.GetPixel(x,y);
	
				float diff = 0;
				for(int i = 0;i < colors.Count;i++)
				{
					diff += ColorDifference(currentC,colors[i]);
				}
				// The sum ranges from 0 to 12 (four neighbours each differing by up to 3). ARGB32
				// stores it clamped, so any diff of 1 or more shows white.
				newTex.SetPixel(x, y,new Color(diff,diff,diff,1));
				if(Random.Range(0,10000) == 0)
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}
		
		renderer.material.mainTexture = newTex;
		newTex.Apply();
	}
	
	/// <summary>
	/// RGB distance as summed absolute channel differences, alpha ignored: red against green gives
	/// 2.
	/// </summary>
	private float ColorDifference(Color c1, Color c2)
	{
		Color difference = c1 - c2;
		return Mathf.Abs(difference.r) +
			   Mathf.Abs(difference.g) +
			   Mathf.Abs(difference.b);
	}
}
