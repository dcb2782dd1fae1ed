/*
 * Steps through a texture array, wrapping to the start after the last entry.
 */
using UnityEngine;

[System.Serializable]
public class ClothTextures 
{
	public Texture2D[] tex;
	int counter = 0;
	public Texture2D GetNextTexture()
	{

		counter++;
		counter = counter % tex.Length;
		return tex[counter];
	}
	public Texture2D GetCurrentTexture(){return tex[counter];}
}
