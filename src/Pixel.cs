/*
 * Integer texel coordinate with offsetting, subtraction and conversion to texture-relative
 * fractions, e.g. (128,64) on a 256x256 texture becomes (0.5,0.25).
 */
using UnityEngine;

public struct Pixel {
	
	public int X;
	public int Y;
	
	public Pixel(int x, int y)
	{
		X = x;
		Y = y;
	}
	
	public Pixel Move(int dx,int dy)
	{
		return new Pixel(X + dx, Y + dy);
	}
	
	public PixelFloat ToPixelFloat(Texture2D tex)
	{
		return new PixelFloat((float)X/tex.width,(float)Y/tex.height);
	}
	
	public static Pixel operator - (Pixel c1, Pixel c2)
	{
		return new Pixel(c1.X - c2.X, c1.Y - c2.Y);
	}
}
