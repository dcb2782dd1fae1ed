/*
 * Finds the texels bordering a transparent hole in this object's main texture and saves them as
 * Border.png. From two seeds on the vertical centre line, at 60% and 50% of the height, it walks
 * down, up, right and left while the walked texel stays transparent. At each step it scans both
 * ways across to the first non-transparent texel and records it. The recorded texels are painted
 * red on the source texture and on a clear same-size texture, which is PNG-encoded and written.
 * Random yields spread the scan over frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DetectBorderPixels : MonoBehaviour {
	
	void Start () {
		StartCoroutine(Process());
	}
	
	IEnumerator Process()
	{
		// The shared material's texture is edited in place, so the red marks appear everywhere
		// that material is used. It must be readable for GetPixels.
		Texture2D tex = renderer.sharedMaterial.mainTexture as Texture2D;
		yield return new WaitForEndOfFrame();
		
		Color[] existing = tex.GetPixels();
		// Seeds must sit on transparent texels. Each scan needs an opaque texel ahead of it in its
		// row or column, because GetPixel does not stop at the texture edge.
		Pixel[] sourcePixels = new Pixel[2];
		sourcePixels[0] = new Pixel((int)(tex.width * 0.5f),(int)(tex.height * 0.6f));
		sourcePixels[1] = new Pixel((int)(tex.width * 0.5f),(int)(tex.height * 0.5f));
		// Gives a one-in-ten chance per walked step to wait a frame.
		int randOmWait = 10;
		List<Pixel> listBorders = new List<Pixel>();
		for(int seedIndex = 0; seedIndex < 2; seedIndex++)
		{
			//First find the left
			Pixel startPixel = sourcePixels[seedIndex];
			Pixel currentPixel = startPixel;
			Color col;
			//Left collection
			currentPixel = startPixel;
			// Walks down (y decreasing), recording the nearest opaque texel left and right in each
			// row. It stops once the next texel down is opaque.
			do{
				Pixel xpix = currentPixel;
				Color c1;
				do{
					xpix = xpix.Move(-1,0);
					c1 = ColorAtPixel(tex,xpix);
				}while(c1.a == 0);
				listBorders.Add(xpix);
				
				xpix = currentPixel;
				Color c2;
				do{
					xpix = xpix.Move(1,0);
					c2 = ColorAtPixel(tex,xpix);
				}while(c2.a == 0);
				listBorders.Add(xpix);
				
				currentPixel = currentPixel.Move(0,-1);
				if(Random.Range(0,randOmWait) == 0)
				{
					yield return new WaitForEndOfFrame();
				}
				col = ColorAtPixel(tex,currentPixel);
			}while(col.a == 0);
			
			//Right collection
			currentPixel = startPixel;
			// Same scan, walking up (y increasing).
			do{
				Pixel xpix = currentPixel;
				Color c1;
				do{
					xpix = xpix.Move(-1,0);
					c1 = ColorAtPixel(tex,xpix);
				}while(c1.a == 0);
				listBorders.Add(xpix);
				
				xpix = currentPixel;
				Color c2;
				do{
					xpix = xpix.Move(1,0);
					c2 = ColorAtPixel(tex,xpix);
				}while(c2.a == 0);
				listBorders.Add(xpix);
				
				currentPixel = currentPixel.Move(0,1);
				
				if(Random.Range(0,randOmWait) == 0)
				{
					yield return new WaitForEndOfFrame();
				}
				col = ColorAtPixel(tex,currentPixel);
			}while(col.a == 0);
			
			//Up collection
			currentPixel = startPixel;
			// Walks right, recording the nearest opaque texel above and below in each column.
			do{
				Pixel xpix = currentPixel;
				Color c1;
				do{
					xpix = xpix.Move(0,1);
					c1 = ColorAtPixel(tex,xpix);
				}while(c1.a == 0);
				listBorders.Add(xpix);
				
				xpix = currentPixel;
				Color c2;
				do{
					xpix = xpix.Move(0,-1);
					c2 = ColorAtPixel(tex,xpix);
				}while(c2.a == 0);
				listBorders.Add(xpix);
				
				currentPixel = currentPixel.Move(1,0);
				
				if(Random.Range(0,randOmWait) == 0)
				{
					yield return new WaitForEndOfFrame();
				}
				col = ColorAtPixel(tex,currentPixel);
			}while(col.a == 0);
			
			// Same column scan, walking left.
			currentPixel = startPixel;
			do{
				Pixel xpix = currentPixel;
				Color c1;
				do{
					xpix = xpix.Move(0,1);
					c1 = ColorAtPixel(tex,xpix);
				}while(c1.a == 0);
				listBorders.Add(xpix);
				
				xpix = currentPixel;
				Color c2;
				do{
					xpix = xpix.Move(0,-1);
					c2 = ColorAtPixel(tex,xpix);
				}while(c2.a == 0);
				listBorders.Add(xpix);
				
				currentPixel = currentPixel.Move(-1,0);
				if(Random.Range(0,randOmWait) == 0)
				{
					yield return new WaitForEndOfFrame();
				}
				col = ColorAtPixel(tex,currentPixel);
			}while(col.a == 0);
		}
		
		Texture2D borderPixels = new Texture2D(tex.width,tex.height,TextureFormat.ARGB32, false);
		Color[] targetColors = new Color[existing.Length];
		for(int i = 0;i < targetColors.Length;i++)
		{
			targetColors[i] = Color.clear;
		}
		borderPixels.SetPixels(targetColors);
		borderPixels.Apply();
		
		// Rows and columns overlap, so texels can repeat in the list; painting the same red again
		// has no further effect.
		for(int i = 0;i < listBorders.Count;i++)
		{
			tex.SetPixel(listBorders[i].X, listBorders[i].Y,Color.red);
			borderPixels.SetPixel(listBorders[i].X, listBorders[i].Y, Color.red);
		}
		tex.Apply();
		borderPixels.Apply();
		
		print ("Done");
		// A relative path, resolved against the process's current working directory.
		File.WriteAllBytes("Border.png",borderPixels.EncodeToPNG());
	}
	
	private Color ColorAtPixel(Texture2D tex, Pixel p)
	{
		return tex.GetPixel(p.X,p.Y);
	}
}
