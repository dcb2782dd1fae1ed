/*
 * When isLowDevice reports true, Awake collects the distinct shared materials of every renderer in
 * the scene. NowCreateMiniVersion then waits 10 s and replaces each material's main texture with a
 * half-height copy of the same aspect. The copy is made by blitting the texture into a
 * RenderTexture and reading it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextureInception : MonoBehaviour {

	Texture2D newTex;
	
	List<Renderer>  renderers = new List<Renderer>();
	List<Material>  listOfMaterials = new List<Material>();
	
	bool isLowDevice()
	{
		
		return false;
	}
	
	void Awake () {
	
	if(!isLowDevice())
	{
		print("Skipping this phone");
		return;
	}
	print("Compression Starts");
		GameObject[] allOBJs = (GameObject[])FindObjectsOfType(typeof(GameObject));
		for(int i=0;i<allOBJs.Length;i++)
		{
			if(allOBJs[i].renderer)
			{
				Renderer aRend = allOBJs[i].renderer;
				if(aRend.sharedMaterial && !listOfMaterials.Contains(aRend.sharedMaterial))
				{
					Texture2D aTex = aRend.sharedMaterial.mainTexture as Texture2D;
					// Materials on objects whose parent name contains "Patterns" keep their
					// full-size texture.
					if(!allOBJs[i].transform.parent || !allOBJs[i].transform.parent.name.Contains("Patterns") )
					{
						listOfMaterials.Add(aRend.sharedMaterial);	
					}
					
				}
			}
		}
		
		print("Totat Materials : "+listOfMaterials.Count);
		
		StartCoroutine(NowCreateMiniVersion());
	
	}
	
	IEnumerator NowCreateMiniVersion()
	{
		yield return new WaitForSeconds(10);
	for(int i=0;i<listOfMaterials.Count;i++)
	{
		try{
		newTex = null;
		Texture2D texToCopy = (Texture2D)listOfMaterials[i].mainTexture;
			
			float idealHeight = 1024.0f;
			
			{
					// Example: a 2048x1024 texture gives newheight round(0.5*1024) = 512 and
					// newwidth round(512*2048/1024) = 1024.
					int newheight = Mathf.RoundToInt(0.5f*texToCopy.height);
             	int newwidth = Mathf.RoundToInt((float)newheight * texToCopy.width / texToCopy.height);
					RenderTexture renTex = new RenderTexture(newwidth,newheight,0,RenderTextureFormat.ARGB32);
					Graphics.Blit(texToCopy,renTex);
					
					
						newTex= new Texture2D(newwidth,newheight,TextureFormat.ARGB32 , false);
             		
	             	// ReadPixels copies from the active render target, so renTex is made active
	             	// for the read and cleared straight after.
	             	RenderTexture.active = renTex;
					 newTex.ReadPixels(new Rect(0,0,renTex.width, renTex.height),0,0);
					 	RenderTexture.active = null;
						Destroy(renTex);
					newTex.Apply();
					// The material's texture slot is cleared before the original is unloaded, then
					// refilled with the smaller copy.
					listOfMaterials[i].mainTexture = null;
					Resources.UnloadAsset(texToCopy);
					listOfMaterials[i].mainTexture = newTex;
					
					Resources.UnloadUnusedAssets();
			}
		}
			catch{
			
			// On any failure in a step, the copy made so far is destroyed and that material keeps
			// its current texture.
			Destroy(newTex);
			Resources.UnloadUnusedAssets();
			}
			
			if(Random.Range(0,20)==0)
			yield return new WaitForSeconds(Random.Range(0.1f,1f));//Another hack to keep framerate solid
		}
	}



}
