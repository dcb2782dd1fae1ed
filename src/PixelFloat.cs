/*
 * Texture position expressed as fractions of width and height, also used as a direction vector
 * that can be scaled, normalized and rotated. ToPixel maps it back to texels by truncation, so
 * (0.5,0.25) on 256x256 gives (128,64).
 */
using UnityEngine;

public struct PixelFloat {
	
	public float X;
	public float Y;
	public PixelFloat(float x, float y)
	{
		X = x;
		Y = y;
	}
	
	public PixelFloat Move(float dx,float dy)
	{
		return new PixelFloat(X + dx, Y + dy);
	}
	
	public PixelFloat Move(PixelFloat pix)
	{
		return new PixelFloat(X + pix.X, Y + pix.Y);
	}
	
	public PixelFloat Normalize()
	{
		float dist = Mathf.Sqrt(X * X + Y * Y);
		// A zero vector returns (0,0) rather than dividing by zero.
		if(dist == 0)
		{
			return new PixelFloat(0,0);
		}
		else{
			return new PixelFloat(X / dist, Y / dist);
		}
	}
	
	public Pixel ToPixel(Texture2D tex)
	{
		return new Pixel((int)(tex.width*X),(int)(tex.height*Y));
	}
	
	public bool IsValid()
	{
		// Range is half-open: exactly 1 is rejected because ToPixel would map it one texel past
		// the last row or column.
		if(X < 0 || Y < 0 || X >= 1 || Y >= 1)
		{
			return false;
		}
		return true;
	}
	
	public override string ToString ()
	{
		return "PixelFloat : " + X + "," + Y;
	}
	
	/// <summary>
	/// Rotates the vector about the z axis; Quaternion.Euler takes the angle in degrees.
	/// </summary>
	public PixelFloat Deviate(float angle)
	{
		Vector3 vector = new Vector3(X,Y,0);
		Quaternion rot = Quaternion.Euler(0,0,angle);
		Vector3 rotated = rot * vector;
		return new PixelFloat(rotated.x, rotated.y);
	}
	
	public static PixelFloat operator - (PixelFloat c1, PixelFloat c2)
	{
		return new PixelFloat(c1.X - c2.X, c1.Y - c2.Y);
	}
	
	public static PixelFloat operator * (PixelFloat c1, float scaler)
	{
		return new PixelFloat(c1.X * scaler, c1.Y * scaler);
	}
}
