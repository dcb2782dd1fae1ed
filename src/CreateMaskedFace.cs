/*
 * Builds a blended face texture from scene objects in a timed coroutine. Start renders the face
 * object and the mask object offscreen, cuts the face with mat using the mask, and reads the
 * result back into mainFaceTex. That texture, along with aspect-filled copies of HollowFace and
 * Border, goes to borderSmudge, and Start waits for its Process coroutine to finish.
 * FinalBlendedTexture then skins a clone of the masked object, and both original objects are
 * hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class CreateMaskedFace : MonoBehaviour {
	
	//Assign the thing
	public Renderer mainTexRenderer;
	public Renderer maskedRenderer;
	public Renderer maskedRendererHollow;
	public Material mat;
	public RenderTexture renderTex;
	public Color skinColor;
	public Camera cameraAssigned;
	
	public BorderSmudgeTest borderSmudge;
	
	public Material textureAspectMat;
	
	public Texture2D mainFaceTex;
	
	
	//Test use
	public Texture2D DebugFaceTex;
	public RecordOtherFace recordOtherFace;

	/// <summary>
	/// Clears the target to transparent black by blitting a 1x1 clear pixel across it, then frees
	/// the temporary texture and any unused assets.
	/// </summary>
	public static void ClearRenderTex(RenderTexture _renderTex)
	{
		Texture2D tex = new Texture2D(1,1, TextureFormat.RGBA32,false);
		tex.SetPixel(0,0,Color.clear);
		tex.Apply();
		Graphics.Blit(tex,_renderTex);
		Destroy(tex);
		Resources.UnloadUnusedAssets();
	}
	
	
	/// <summary>
	/// Returns a blank texture of the same height with width scaled by PRIDALIN.UI.aspectRatio. For
	/// example, height 1024 at aspect 0.5625 gives width 576, and the int cast truncates any
	/// fraction.
	/// </summary>
	private Texture2D GetTextureInScreenAspectRatio(Texture2D tex)
	{
		
		float aspect = PRIDALIN.UI.aspectRatio;
		int height = tex.height;
		int width = (int) (height*aspect);
		return new Texture2D(width,height,TextureFormat.ARGB32, false);
	}
	
	/// <summary>
	/// Redraws tex through textureAspectMat into a screen-sized target and reads it back as a new
	/// texture, leaving the input as it was.
	/// </summary>
	public Texture2D TextureAspectFill(Texture2D tex)
	{
		
		//Stretch texture2d to screen aspect ratio 
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
		ClearRenderTex(rt);
		
		// For example, aspect 0.5625 gives stretch 0.75 and _UVCorrection (0.75, 1, 0.125, 0),
		// while aspect 0.75 gives (1, 1, 0, 0).
		float stretch = PRIDALIN.UI.aspectRatio/0.75f;
		Vector4 uvCorrection = new Vector4(stretch, 1.0f, -(stretch - 1.0f) * 0.5f, 0.0f);
		
		textureAspectMat.SetVector("_UVCorrection", uvCorrection);
		Graphics.Blit(tex,rt,textureAspectMat);
		
		//Generate new texture
		RenderTexture.active = rt;
		Texture2D newTex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
		newTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		newTex.Apply();
		RenderTexture.active = null;
		
		//Destroy all the garbage
		Destroy(rt);
		Resources.UnloadUnusedAssets();
		return newTex;
		
		
		
	}
	
	public void GetTheMaskedFaceTexture(Texture2D tex)
	{
		mainFaceTex = tex;
	}
	
	//Sequence:
	IEnumerator Start () {
				
		yield return new WaitForSeconds(1);	
		
		DebugFaceTex = mainTexRenderer.sharedMaterial.mainTexture as Texture2D;
		
		
		
		// The face is captured at the screen aspect; the mask below passes 0, which keeps the
		// helper camera's default aspect.
		mainFaceTex = TakeScreenShotOfObjectFromCamera(mainTexRenderer.gameObject, cameraAssigned, PRIDALIN.UI.aspectRatio);
		
		yield return new WaitForSeconds(0.2f);
		
		Texture2D newMask = TakeScreenShotOfObjectFromCamera(maskedRenderer.gameObject, cameraAssigned, 0);
		
		DebugFaceTex = newMask;
		
		renderTex = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
		
		ClearRenderTex(renderTex);
	
	
		// The mask goes in as _Ref, so mat can cut the captured face with it during the blit.
		mat.SetTexture("_Ref", newMask);

		Graphics.Blit(mainFaceTex, renderTex,mat);
		
	
		// The screenshot is freed only after the blit has used it, and mainFaceTex is then
		// replaced by the masked readback.
		Destroy(mainFaceTex);
		
		RenderTexture.active = renderTex;
		
		mainFaceTex = new Texture2D(renderTex.width, renderTex.height, TextureFormat.ARGB32, false);
		mainFaceTex.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
		mainFaceTex.Apply();
		RenderTexture.active = null;
		Destroy(renderTex);

		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		borderSmudge.sampleFace = mainFaceTex;
		// HollowFace and Border are swapped for screen-sized copies, so they match the
		// screen-sized sampleFace before Process runs.
		borderSmudge.HollowFace = TextureAspectFill(borderSmudge.HollowFace);
		
		yield return new WaitForSeconds(0.2f);
		
		borderSmudge.Border = TextureAspectFill(borderSmudge.Border);
		
		
		yield return new WaitForSeconds(0.2f);
		
		borderSmudge.gameObject.SetActive(true);
		borderSmudge.enabled = true;
		yield return StartCoroutine(borderSmudge.Process());
		

		yield return new WaitForSeconds(1);
		
		maskedRenderer.enabled = false;
		mainTexRenderer.enabled = false;
		
		// The clone copies the renderer that was just disabled, which is why its renderer is
		// switched back on below.
		GameObject newFace = Instantiate(maskedRenderer.gameObject) as GameObject;
		
		newFace.name = "NewFaceeeee";
		
		newFace.transform.parent = maskedRenderer.transform.parent;
		newFace.transform.localPosition = maskedRenderer.transform.localPosition + Vector3.forward*10;
		newFace.renderer.enabled = true;
		
		Vector3 currentScale = newFace.transform.localScale;
		// The width follows height times aspect, so y 2 at aspect 0.5625 gives x 1.125.
		currentScale.x = currentScale.y*PRIDALIN.UI.aspectRatio;
		
		newFace.transform.localScale = currentScale;
		
		// Using .material gives the clone its own material instance, so the shared material of the
		// original keeps its texture.
		newFace.renderer.material.mainTexture = borderSmudge.FinalBlendedTexture;
		
		yield return new WaitForEndOfFrame();
		
		recordOtherFace.Invoke("DelayCalls",0);
		
	}
	
	
	/// <summary>
	/// Must be paired with CloseRenderTextureContext, which pops the matrix pushed here; the pixel
	/// matrix puts (0,0) at the top-left, with y growing downward.
	/// </summary>
	public void InitRenderTextureContext (RenderTexture renTex){
	    RenderTexture.active = renTex;
	    GL.PushMatrix ();
	    GL.LoadPixelMatrix (0, renTex.width, renTex.height, 0);
	}
 
	public void CloseRenderTextureContext (){
	    GL.PopMatrix ();
	    RenderTexture.active=null;
	}
	
    public static Texture2D TakeScreenShotOfObjectFromCamera(GameObject _Obj, Camera cam, float aspect)
    {
		//--- Clone the object to avoid all interference with the existing one ---
		GameObject clone = Instantiate(_Obj) as GameObject;
	
		//--- Put the clone object on another dimension so that we can control camera attributes ---
		clone.transform.position = Vector3.down*10000;
	
		//--- Create a new camera object to render the other face texture ---
		//Please note that this whole creation doesn't actually renders stuff during runttime, just save a bit memory and time when calling it later
		GameObject cameraObj = new GameObject("_cam");
		Camera _cam = cameraObj.AddComponent<Camera>();
	
	
		if (aspect!=0)
			_cam.aspect = aspect;
		_cam.transform.parent = clone.transform;
		// Places the helper camera at the same offset from the clone as cam has from the original,
		// measured in the original's local space.
		_cam.transform.localPosition = _Obj.transform.InverseTransformPoint(cam.transform.position);
	
		_cam.depth = 100;
		// Clearing only depth keeps the transparent fill that ClearRenderTex wrote into rt.
		_cam.clearFlags = CameraClearFlags.Depth;
		_cam.isOrthoGraphic = true;
	
	
		//--- prep the new render target texture ---
		int width = Screen.width;
		int height = Screen.height;
		RenderTexture rt = new RenderTexture(width,height,0, RenderTextureFormat.ARGB32);
	
		ClearRenderTex(rt);
	
		_cam.targetTexture = rt;
	
		//--- prep the result texture ---
		Texture2D texture2D = new Texture2D(width,height,TextureFormat.ARGB32,false);
	
	//--- !!! Finally render the camera attached to my new dimension to the new render target texture !!! ---
		_cam.Render();
	
		//--- retrieve the render target as a new texture2d ---
		RenderTexture.active = rt;
		texture2D.ReadPixels(new Rect(0, 0, width,height), 0, 0);
		texture2D.Apply();
	
		//--- restore old variables before leaving this job to avoid all interference ---
		_cam.targetTexture = null;
		RenderTexture.active = null;
	
		//--- cleanup both on the hierachy and in the memory ---
		Destroy(rt);
	
		// Destroying the clone also removes the helper camera, because the camera is parented to
		// it.
		Destroy(clone);
		Resources.UnloadUnusedAssets();
		return texture2D;
    }
}
