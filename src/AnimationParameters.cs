/*
 * Holds an expression preset: up, down and horizontal targets for each eye, the nose and the
 * mouth, plus a sound ID, an int array and a name. Set stores four materials that every preset
 * shares. Animate, called each frame, moves each material's _DownMax, _UpMax and _HorizontalMax
 * part of the way toward the preset's values. Presets are stored as Base64 text of a binary
 * serialization and read back through a binder limited to the preset's own types.
 */
using UnityEngine;

using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Linq;

//This class is customizeable to use lerp speed of the control of each individual facial features
[Serializable]
public class Max_UpDownHorizontal{
	[Range(-5, 5)]
	public float Up;
	[Range(-5, 5)]
	public float Down;
	[Range(-5, 5)]
	public float Horizontal;
		
	/// <summary>
	/// Scales all three targets in place, so calls compound: Up 2 after factors 0.5 and 0.5 becomes
	/// 0.5. The Range limits only shape the inspector slider and are not enforced here.
	/// </summary>
	public void SetFactor(float f)
	{
		Up = Up * f;
		Down = Down * f;
		Horizontal = Horizontal * f;
	}
}

[System.Serializable]
public class AnimationParameters {
	
	
	//the material is static because all AnimationParameters will share the same material
	private static Material eyeLeftMat;
	private static Material eyeRightMat;
	private static Material NoseMat;
	private static Material MouthMat;
	
	public ExpressionSounds.ID soundToPlay;
	
	public int[] value;
	
	public string Name;
	
	public Max_UpDownHorizontal EyeLeft;
	public Max_UpDownHorizontal EyeRight;
	public Max_UpDownHorizontal Nose;
	
	public Max_UpDownHorizontal Mouth;	
	
	/// <summary>
	/// Must run before Animate, because the static materials start out null.
	/// </summary>
	public static void Set(Material _eyeLeft, Material _eyeRight, Material _Nose, Material _Mouth)
	{
		eyeLeftMat   = _eyeLeft;
		eyeRightMat  = _eyeRight;
		NoseMat  = _Nose;
		MouthMat = _Mouth;
	}
	
	public void SetFactor(float f)
	{
		EyeLeft.SetFactor(f);
		EyeRight.SetFactor(f);
		Nose.SetFactor(f);
		Mouth.SetFactor(f);
	}
	
	public void Animate()
	{
		AnimateInvidual(eyeLeftMat, EyeLeft);
		AnimateInvidual(eyeRightMat, EyeRight);
		AnimateInvidual(NoseMat, Nose);
		AnimateInvidual(MouthMat, Mouth);
	}
	
	void AnimateInvidual(Material mat, Max_UpDownHorizontal target)
	{
		float currentDown = mat.GetFloat("_DownMax");
		float currentUp = mat.GetFloat("_UpMax");
		float currentHorizontal = mat.GetFloat("_HorizontalMax");
		
		// At 30 frames per second the factor is about 0.33, so a value at 0 heading for 3 reaches
		// 1 in one frame; Mathf.Lerp clamps factors above 1.
		float lerpValue = Time.deltaTime*10;
		
		currentDown = Mathf.Lerp(currentDown, target.Down, lerpValue);
		currentUp = Mathf.Lerp(currentUp, target.Up, lerpValue);
		currentHorizontal = Mathf.Lerp(currentHorizontal, target.Horizontal, lerpValue);
		
		mat.SetFloat("_DownMax", currentDown);
		mat.SetFloat("_UpMax", currentUp);
		mat.SetFloat("_HorizontalMax", currentHorizontal);	
	}
	
	float Lerp(float from, float to, float speed)
	{
		Vector3 fromVector = new Vector3(from,0,0);
		Vector3 toVector = new Vector3(to,0,0);
		fromVector = Vector3.Lerp(fromVector, toVector, speed);
		return fromVector.x;
	}
		
	public string ToStringSerialized()
	{
		IFormatter formatter = new BinaryFormatter();
		
		using (var memoryStream = new MemoryStream())
	    {
			// Static fields are not serialized, so the shared materials stay out of the bytes.
			formatter.Serialize(memoryStream,this);
			// Both files use relative paths and are overwritten on every call; FromString needs
			// only the returned Base64 string.
			File.WriteAllBytes("Serialized.txt" ,memoryStream.ToArray());
			
			string str = Convert.ToBase64String(memoryStream.ToArray());
			File.WriteAllText("Serialized_Str.txt" , str);
			
			memoryStream.Close();
			return str;
	    }
	}
	
	static byte[] strToByteArray(string str)
	{
	    System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
	    return enc.GetBytes(str);
	}

	static string byteArrayToStr(byte[] b)
	{
	    return System.Text.Encoding.ASCII.GetString(b);
	}
	
	public static AnimationParameters FromString(string str)
	{
		
		// Throws FormatException if str is not valid Base64.
		byte[] b = Convert.FromBase64String(str);
		using (var memoryStream = new MemoryStream())
	    {
			IFormatter formatter = new BinaryFormatter();
			formatter.Binder = new AllowedTypesBinder();
			
			memoryStream.Write(b,0,b.Length);
			// Rewinds the stream, because Write left the position at the end and Deserialize would
			// otherwise read nothing.
			memoryStream.Position = 0;
			
			var obj = (AnimationParameters)formatter.Deserialize(memoryStream);
			memoryStream.Close();
			return obj;
	    }
	}
	
	//Only lets the types of an expression preset be read back
	sealed class AllowedTypesBinder : SerializationBinder
	{
		static readonly Type[] allowedTypes =
		{
			typeof(AnimationParameters),
			typeof(Max_UpDownHorizontal),
			typeof(ExpressionSounds.ID),
			typeof(int[]),
			typeof(string)
		};
		
		/// <summary>
		/// Matches on the full type name alone and ignores the assembly name; any other type throws
		/// SerializationException, which ends FromString.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type type in allowedTypes)
			{
				if (type.FullName == typeName)
					return type;
			}
			throw new SerializationException("Unexpected type: " + typeName);
		}
	}
}
