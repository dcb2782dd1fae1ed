/*
 * Blinks by stepping MyMaterial's main texture from StartIndex to EndIndex. InvokeRepeating calls
 * AnimateTexture every 2 seconds, and each call starts a coroutine that swaps in one frame per
 * interval. Disabling the component stops both the repeat and any running coroutine.
 */
using UnityEngine;
using System.Collections;

public class EyeAnimation : MonoBehaviour {
	public Material MyMaterial;
	public Texture2D[] TextureList;
	public int StartIndex ;
	public int EndIndex;
	public float interval;
	
	// Use this for initialization
	void Start () {
	 InvokeEyeAnimation();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		InvokeEyeAnimation();
	}
	
	void OnDisable()
	{
		CancelInvoke ();
		StopAllCoroutines();
	}
	
	public void InvokeEyeAnimation () {
		// AnimateTexture is invoked by its name string, first with no delay, so the method must
		// keep that name.
		CancelInvoke("AnimateTexture");
		InvokeRepeating("AnimateTexture", 0, 2f);
	}
	
	public void AnimateTexture () {
		StartCoroutine(AnimateTextureCoroutine(MyMaterial, TextureList, StartIndex , EndIndex,  interval));
	}
	
	/// <summary>
	/// A run lasts (|EndIndex−StartIndex|+1)×interval seconds; for example, 0 to 4 at 0.05 s takes
	/// 0.25 s.
	/// </summary>
	private IEnumerator AnimateTextureCoroutine( Material material,  Texture2D[] array, int fromIndex, int ToIndex, float interval)
	{
		if (fromIndex < ToIndex)
		{
			for (int i=fromIndex; i<=ToIndex;i++)
			{
				yield return new WaitForSeconds( interval);
				material.mainTexture = array[i];
				
			}
			
		}
		else 
		{
			for (int i=fromIndex; i>=ToIndex;i--)
			{
				yield return new WaitForSeconds(interval);
				material.mainTexture = array[i];
				
			}
		}
	}
	/// <summary>
	/// Shows element 0 regardless of StartIndex.
	/// </summary>
	public void setToDefalut()
	{
		MyMaterial.mainTexture = TextureList[0];	
	}
}
