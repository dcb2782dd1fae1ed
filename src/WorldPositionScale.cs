/*
 * Stores a transform's world position and world (lossy) scale together.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldPositionScale 
{
	
	public Vector3 Position;
	public Vector3 Scale;
	
	public WorldPositionScale(){}
	
	public WorldPositionScale(Transform t)
	{
		Position = t.position;
		Scale = t.lossyScale;
	}
}
