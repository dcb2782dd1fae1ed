/*
 * Fills a face texture outward from its border. Process collects every opaque Border texel,
 * samples sampleFace there, and casts a fan of rays from each one pointing away from the texture
 * centre, averaging that colour into a cleared texture with alpha taken from HollowFace. The
 * result is blended over sampleFace by FaceBlendMaterial on the GPU, blurred six times with
 * BlurMat using Smudged as the area, then multiplied by HollowFace's colour where its alpha is 1.
 * Process is a coroutine and yields occasionally to spread the work over frames.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BorderSmudgeTest : MonoBehaviour {

	public Texture2D sampleFace;
	public Texture2D HollowFace;
	public Texture2D Border;
	public Material FaceBlendMaterial;
	public Texture2D FinalBlendedTexture;
	public Material BlurMat;
	
	/// <summary>
	/// Built by Process and read by BlurTexture as _BlurArea, so blurring only works after Process
	/// has created it.
	/// </summary>
	private Texture2D Smudged;
	
	/// <summary>
	/// Running channel sums for BlurImage, shared by ResetPixel, AddPixel and CalcPixel; after
	/// CalcPixel they hold the means.
	/// </summary>
	private float avgR;
	private float avgG;
	private float avgB;
	private float avgA;
	
	private float blurPixelCount;
	
	public IEnumerator Process()
	{
		BlurMat.SetTexture("_AlphaRef",sampleFace);
		
		Color[] hollowFaceColors = HollowFace.GetPixels();
		
		// Every texel starts clear so texels no ray reaches stay transparent.
		Smudged = new Texture2D(HollowFace.width, HollowFace.height, TextureFormat.ARGB32, false);
		Color[] smudgeColors = Smudged.GetPixels();
		for(int i = 0;i < smudgeColors.Length;i++)
		{
			smudgeColors[i] = Color.clear;
		}
		Smudged.SetPixels(smudgeColors);
		Smudged.Apply();
		
		List<Pixel> listOfPixelsToStartFrom = new List<Pixel>();
		List<Color> colorToSmudge = new List<Color>();
		// Border and sampleFace may differ in size; sampling by x/width maps each border texel
		// onto sampleFace. The two lists stay aligned index for index.
		for(int x = 0;x < Border.width;x++)
		{
			for(int y = 0;y < Border.height;y++)
			{
				Color c = Border.GetPixel(x,y);
				if(c.a != 0)
				{
					listOfPixelsToStartFrom.Add(new Pixel(x,y));
					colorToSmudge.Add(sampleFace.GetPixelBilinear(x/(float)Border.width,
						y/(float)Border.height));
				}
			}
		}
		print ("listOfPixelsToStartFrom.Count : " + listOfPixelsToStartFrom.Count);
		// Centre in normalized form, e.g. 512x512 gives texel (256,256) and so (0.5,0.5).
		PixelFloat centerPixel = new Pixel((int)(Smudged.width * 0.5f),(int)(Smudged.height * 0.5f)).ToPixelFloat(Smudged);
		// The wrapper caches pixels at construction, so Smudged must already be cleared and
		// applied here.
		Texture2D_Normalized texNormalized  = new Texture2D_Normalized(ref Smudged);
		Texture2D_Normalized texNormHollow  = new Texture2D_Normalized(ref HollowFace);
		for(int ind = 0;ind < listOfPixelsToStartFrom.Count;ind++)
		{
			Pixel pix = listOfPixelsToStartFrom[ind];
			Color theColor = colorToSmudge[ind];
			PixelFloat startPoint = pix.ToPixelFloat(Smudged);
			PixelFloat direction = (startPoint - centerPixel).Normalize();
			// Angles run from -4 to 3.5 degrees in 0.5 steps, giving 16 rays per border texel.
			float maxAngle = 4;
			float dAngle = 0.5f;
			for(float ang = -maxAngle;ang < maxAngle;ang += dAngle)
			{
				PixelFloat rayPoint = startPoint;
				PixelFloat rayDirection = direction.Deviate(ang);
				int alphaCounter = 0;
				// Each step moves 0.001 of the texture size, so on a 1024-wide texture consecutive
				// steps often hit the same texel and weight it more. A ray ends when it leaves the
				// [0,1) range or after 20 steps over transparent HollowFace texels in total, not
				// necessarily in a row.
				do{
					Color sourceColor = texNormHollow.GetPixelBilinear(rayPoint);
					Color finalColor = theColor;
					finalColor.a = sourceColor.a;
					texNormalized.SetPixelBilinearAvg(rayPoint,finalColor);
					rayPoint = rayPoint.Move(rayDirection * 0.001f);
					// On average one yield per 200000 steps.
					if(Random.Range(0,200000) == 0)
					{
						yield return new WaitForEndOfFrame();
					}
					if(sourceColor.a == 0)
					{
						alphaCounter++;
					}
				}while(rayPoint.IsValid() && alphaCounter < 20);
			}
		}
		
		// Must come after all rays: divides the sums and uploads them into Smudged.
		texNormalized.ApplyChanges();
		
		smudgeColors = Smudged.GetPixels();
		
		for(int i = 0;i < hollowFaceColors.Length;i++)
		{
			if(hollowFaceColors[i].a == 1)
			{
			}
		}
		yield return new WaitForEndOfFrame();
		
		Smudged.SetPixels(smudgeColors);
		Smudged.Apply();
		
		// renderer.material gives this object its own material instance, so the shared material is
		// untouched.
		renderer.material.mainTexture = Smudged;

		
		// Sized to the screen, so FinalBlendedTexture takes screen dimensions rather than
		// sampleFace's.
		RenderTexture tempRendTex = new RenderTexture((int)(Screen.width * 1.0f), 
			(int)(Screen.height * 1.0f), 0, RenderTextureFormat.ARGB32);
		CreateMaskedFace.ClearRenderTex(tempRendTex);	
			
		FaceBlendMaterial.SetTexture("_BlendTex",Smudged);
		Graphics.Blit(sampleFace,tempRendTex,FaceBlendMaterial);
		// ReadPixels copies from the active render texture, so it is set first and cleared
		// afterwards.
		RenderTexture.active = tempRendTex;
		FinalBlendedTexture = new Texture2D(tempRendTex.width,
			tempRendTex.height, TextureFormat.ARGB32, false);
		FinalBlendedTexture.ReadPixels(new Rect(0, 0, tempRendTex.width, tempRendTex.height), 0, 0);
		FinalBlendedTexture.Apply();
		RenderTexture.active = null;
		
		// Each pass returns a new texture; the previous one is destroyed so only the latest
		// survives.
		for(int repeats = 0;repeats < 6;repeats++)
		{
			Texture2D texTemp = BlurTexture(FinalBlendedTexture,Smudged);
			Destroy(FinalBlendedTexture);
			FinalBlendedTexture = texTemp;
		}
		
		smudgeColors = FinalBlendedTexture.GetPixels();
		// Both arrays are indexed together, so the screen-sized result needs at least as many
		// texels as HollowFace.
		for(int i = 0;i < hollowFaceColors.Length;i++)
		{
			if(hollowFaceColors[i].a == 1)
			{
				// RGB is multiplied by the mask colour while the blended alpha is kept.
				smudgeColors[i] = ColorMuliply(smudgeColors[i],hollowFaceColors[i]);
			}
		}
		FinalBlendedTexture.SetPixels(smudgeColors);
		FinalBlendedTexture.Apply();
		
		// Smudged goes below, so this object shows the result in its place.
		renderer.material.mainTexture = FinalBlendedTexture;
		Destroy(Smudged);
		Destroy(tempRendTex);
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Renders tex through BlurMat into a same-size render texture and reads it back into a new
	/// texture that the caller owns and must Destroy.
	/// </summary>
	private Texture2D BlurTexture(Texture2D tex, Texture2D blurArea)
	{
		RenderTexture tempRendTex = new RenderTexture(tex.width,
			tex.height, 0, RenderTextureFormat.ARGB32);
		CreateMaskedFace.ClearRenderTex(tempRendTex);
		BlurMat.SetTexture("_BlurArea",Smudged);
		
		Graphics.Blit(tex,tempRendTex,BlurMat);
		RenderTexture.active = tempRendTex;
		Texture2D texBlurred = new Texture2D(tempRendTex.width,
			tempRendTex.height, TextureFormat.ARGB32, false);
		
		texBlurred.ReadPixels(new Rect(0, 0, tempRendTex.width, tempRendTex.height), 0, 0);
		texBlurred.Apply();
		RenderTexture.active = null;
		
		Destroy(tempRendTex);

		return texBlurred;
	}
	
	/// <summary>
	/// A c1 with zero alpha counts as empty and c2 is returned; otherwise the RGB mean with alpha
	/// 1, e.g. red and blue give (0.5,0,0.5,1).
	/// </summary>
	private Color ColorAverage(Color c1, Color c2)
	{
		if(c1.a == 0)
		{
			return c2;
		}
		return new Color((c1.r + c2.r) * 0.5f, (c1.g + c2.g) * 0.5f,
			(c1.b + c2.b) * 0.5f,1);
	}
	
	private Color ColorMuliply(Color c1, Color c2)
	{
		return new Color(c1.r * c2.r , c1.g * c2.g, c1.b * c2.b,c1.a);
	}
	
	/// <summary>
	/// Row-major index: (3,2) on a width-10 texture gives 23. Coordinates are not range-checked.
	/// </summary>
	public static int GetIndexFromPixel(Texture2D tex, Pixel pix)
	{
		return pix.Y*tex.width + pix.X;
	}
	
	/// <summary>
	/// Inverse of GetIndexFromPixel: 23 on width 10 gives (3,2).
	/// </summary>
	public static Pixel GetPixelFromIndex(Texture2D tex, int index)
	{
		return new Pixel((index%tex.width),(int)((float)index/tex.width));
	}
	
	/// <summary>
	/// CPU box blur; each iteration runs a horizontal then a vertical pass, each returning a new
	/// texture.
	/// </summary>
	private Texture2D FastBlur(Texture2D image, int radius, int iterations) {
		Texture2D blurred = image;
		for(int i = 0 ; i < iterations ; i++ ) {
			blurred = BlurImage( blurred, radius, true);
			blurred = BlurImage( blurred, radius, false);
		}
		return blurred;
	}
	
	/// <summary>
	/// Each texel's final colour comes from its own iteration, since later iterations overwrite the
	/// earlier window writes. With blurSize 3 at x=5 it averages 5,6,7 and 5,4,3, so the start
	/// texel counts twice. The ix &gt; 0 test keeps column 0 out of every backward run, and alpha
	/// is copied from the source.
	/// </summary>
	private Texture2D BlurImage(Texture2D image, int blurSize, bool horizontal) {
		Texture2D blurred = new Texture2D(image.width, image.height);
		int _W = image.width;
		int _H = image.height;
		
		if( horizontal ) {
			for(int y=0; y < _H; y++){
				for(int x=0; x < _W; x++){
					ResetPixel();
					for(int ix = x; (ix < x + blurSize && ix < _W); ix++){
						AddPixel( image.GetPixel(ix, y) );
					}

					for(int ix = x; (ix > x - blurSize && ix > 0); ix--){
						AddPixel( image.GetPixel(ix, y) );
					}
					CalcPixel();
					for(int ix = x; (ix < x + blurSize && ix < _W); ix++){
						blurred.SetPixel(ix, y, new Color(avgR, avgG, avgB, image.GetPixel(ix,y).a) );
					}
				}
			}
		
		} else {
			for(int x=0; x < _W; x++){
				for(int y=0; y < _H; y++){
					ResetPixel();
					for(int iy = y; (iy < y + blurSize && iy < _H); iy++){
						AddPixel( image.GetPixel(x, iy) );
					}
					
					for(int iy = y; (iy > y - blurSize && iy > 0); iy--){
						AddPixel( image.GetPixel(x, iy) );
					}
					CalcPixel();	
					for(int iy = y; (iy < y + blurSize && iy < _H); iy++){
						blurred.SetPixel(x, iy, new Color(avgR, avgG, avgB, image.GetPixel(x,iy).a) );
					}
				}
			}
		}
		blurred.Apply();
		return blurred;
	}
	
	
	void AddPixel( Color pixel ) {
		avgR += pixel.r ;
		avgG += pixel.g ;
		avgB += pixel.b ;
		blurPixelCount++;
	}
	
	void ResetPixel() {
		avgR  =  0;
		avgG  = 0;
		avgB  = 0;
		blurPixelCount = 0;
	}
	
	/// <summary>
	/// blurPixelCount is at least 1 here because the forward loop always includes the start texel.
	/// </summary>
	void CalcPixel() {
		avgR = avgR / blurPixelCount;
		avgG = avgG / blurPixelCount;
		avgB = avgB / blurPixelCount;
	}
}
