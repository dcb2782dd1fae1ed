/*
 * Caches a texture's pixels in a flat array so callers can read and write by normalized
 * coordinate, then averages repeated writes when ApplyChanges uploads the array. Indexing goes
 * through BorderSmudgeTest.GetIndexFromPixel, matching the row order of GetPixels.
 */
using UnityEngine;
using System;

[Serializable]
public class Texture2D_Normalized {
	public Texture2D selectedTexture;
	//For average calculation
	private Color[] colors;
	/// <summary>
	/// How many SetPixelBilinearAvg writes each texel received; texels with zero keep their cached
	/// colour in ApplyChanges.
	/// </summary>
	private int[] eachColorIterationCount;
	
	public Texture2D_Normalized(ref Texture2D tex) {
		selectedTexture = tex;
		colors = selectedTexture.GetPixels();
		eachColorIterationCount = new int[colors.Length];
	}
	
	/// <summary>
	/// No interpolation happens: the coordinate is truncated to one texel and its cached colour
	/// returned.
	/// </summary>
	public Color GetPixelBilinear(PixelFloat pix)
	{
		int index = BorderSmudgeTest.GetIndexFromPixel(selectedTexture,pix.ToPixel(selectedTexture));
		return colors[index];
	}
	
	public void SetPixelBilinear(PixelFloat pix, Color c)
	{
		int index = BorderSmudgeTest.GetIndexFromPixel(selectedTexture,pix.ToPixel(selectedTexture));
		colors[index] = c;
	}
	
	/// <summary>
	/// The first write replaces the cached colour and later ones add onto it, bumping the count, so
	/// a texel written once with red and once with blue ends as their mean after ApplyChanges.
	/// </summary>
	public void SetPixelBilinearAvg(PixelFloat pix, Color c)
	{
		Pixel px = pix.ToPixel(selectedTexture);
		int index = BorderSmudgeTest.GetIndexFromPixel(selectedTexture,px);
		if(eachColorIterationCount[index] == 0)
		{
			colors[index] = Color.clear;
		}
		colors[index] += c;
		eachColorIterationCount[index]++;
	}
	
	/// <summary>
	/// Call once, after all writes; uploads the array to the texture with Apply.
	/// </summary>
	public void ApplyChanges()
	{
		for(int i = 0;i < colors.Length;i++)
		{
			if(eachColorIterationCount[i] != 0)
			{
				colors[i] /= eachColorIterationCount[i];
			}
		}
		
		selectedTexture.SetPixels(colors);
		selectedTexture.Apply();
	}

}
