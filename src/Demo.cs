/*
 * At start, reads the pixels of a new 1×1 texture and turns each color channel into a character.
 * Also declares serializable data classes that store per-region transforms and eye and lip
 * textures for one character expression.
 */
using UnityEngine;
using System;
using PRIDALIN;


public class Demo : MonoBehaviour {
	public PRIDALINAnimationCurve pridalinCurve;

	public Texture2D final;
	public Texture2D Source;

	public TextAsset txt;

	public string texturePathToDecode;

	/// <summary>
	/// Each pixel adds four characters in r, g, b, a order; a channel value in 0–1 is scaled by 255
	/// and truncated, so 1.0 gives character code 255 and 0.5 gives 127.
	/// </summary>
	void DecodeTexture2D(){
		Texture2D source=new Texture2D(1,1);
		// A 1×1 texture yields one pixel, so the loop below runs once.
		Color[] colors = source.GetPixels();
		print ("colors.Length : "+colors.Length);
		string s = string.Empty;
		for (int i=0;i<colors.Length;i++) {
			Color a = colors [i];
			s += ( (char)((ushort)(a.r * 255.0f)) ).ToString();
			s += ( (char)((ushort)(a.g * 255.0f)) ).ToString();
			s += ( (char)((ushort)(a.b * 255.0f)) ).ToString();
			s += ( (char)((ushort)(a.a * 255.0f)) ).ToString();
			
		}
		
	}
	
	void Start () {
		DecodeTexture2D();
	}
	
	void Update () {
	
	}
}

[System.Serializable]
public class TransformX
{
	public Vector3 PositionX;
	public Vector3 RotationX;
	public Vector3 ScallingX;
	public TransformX()
	{
		
	}
}

/// <summary>
/// Animations list. it is all the regions of a character which holds the information about a particular expression
/// </summary>
[System.Serializable]
public class Animations_List
{
	/// <summary>
	/// Sound picked for this expression, typed by the ID declared inside ExpressionSounds.
	/// </summary>
	public ExpressionSounds.ID soundToPlay;
	/// <summary>
	/// Most regions are hidden from the Inspector; only soundToPlay, the two eyebrow entries and
	/// the fields after Hair can be edited there.
	/// </summary>
	[HideInInspector]
	public TransformX FaceParent = new TransformX ();
	[HideInInspector]
	public TransformX Ears = new TransformX ();
	[HideInInspector]
	public TransformX LeftEar = new TransformX ();
	[HideInInspector]
	public TransformX RightEar = new TransformX ();
	[HideInInspector]
	public TransformX FaceMove = new TransformX ();
	[HideInInspector]
	public TransformX Eyes = new TransformX ();
	
	[HideInInspector]
	public TransformX Left = new TransformX ();
	public TransformX EyeBrows_L = new TransformX ();
	[HideInInspector]
	public TransformX EyeForeSkin_L = new TransformX ();
	[HideInInspector]
	public TransformX EyePupil_L = new TransformX ();
	[HideInInspector]
	public TransformX EyeWhite_L = new TransformX ();
	
	[HideInInspector]
	public TransformX Right = new TransformX ();
	public TransformX EyeBrows_R = new TransformX ();
	[HideInInspector]
	public TransformX EyeForeSkin_R= new TransformX ();
	[HideInInspector]
	public TransformX EyePupil_R = new TransformX ();
	[HideInInspector]
	public TransformX EyeWhite_R = new TransformX ();
	
	[HideInInspector]
	public TransformX Lips = new TransformX ();
	[HideInInspector]
	public TransformX Nose = new TransformX ();
	[HideInInspector]
	public TransformX FaceShapeParent = new TransformX ();
	[HideInInspector]
	public TransformX FaceShape = new TransformX ();
	[HideInInspector]
	public TransformX Hair = new TransformX ();
	
	public string Animation_Name;
	public bool isEyeAnimationRequired;
	public Texture2D[] EyeAnimationTexture_L;
	public Texture2D[] EyeAnimationTexture_R;
	public Texture2D LipsTexture;
}
