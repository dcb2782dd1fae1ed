/*
 * At start, clears a new 500 by 500 offscreen texture to transparent black, paints draw onto it
 * through mat, and shows the result on the object named Quad.
 */
using UnityEngine;

public class ModiyRendewrTexture : MonoBehaviour {

	public RenderTexture demoRenderTex;
	public Texture2D draw;
	public Material mat;

	// Use this for initialization
	void Start () {

	demoRenderTex = new RenderTexture(500,500,0,RenderTextureFormat.ARGB32);

	Texture2D black= new Texture2D(1,1,TextureFormat.ARGB32,false);
	black.SetPixel(0,0, Color.clear);
	black.Apply();

	// The blit stretches this single pixel over the whole texture.
	Graphics.Blit(black,demoRenderTex);
	Graphics.Blit(draw,demoRenderTex, mat);
	
	GameObject quad =GameObject.Find("Quad");
	quad.renderer.material.mainTexture = demoRenderTex;
	quad.renderer.sharedMaterial.shader = Shader.Find("Unlit/Transparent");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
