/*
 * Stretches four clothing pieces vertically to follow a shader vector. Start turns Update off,
 * waits three seconds, and lets Init record each piece's material, rest position and scale. It
 * then turns Update back on, so RecalculateScale runs every frame. RecalculateScale reads the y of
 * _DirectionToMove, adds 1.2 when AngleDeviation is set, and grows the y scale by the value's size
 * times the cosine of the angle. It also moves the piece down by half that amount.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClothParameters
{
	public Transform transform;
	public Renderer renderer;
	[HideInInspector]public Material material;
	[HideInInspector]public Vector3 IdealLocalPosition;
	[HideInInspector]public Vector3 IdealLocalScale;
	public bool AngleDeviation;
	float cosTheta;
	public float AngleIfAngleDeviation = 15.57f;

	public void Init()
	{
		material = renderer.sharedMaterial;
		IdealLocalPosition = transform.localPosition;
		IdealLocalScale = transform.localScale;

		// Computed once here, so changing AngleIfAngleDeviation after Init has no effect.
		cosTheta =  Mathf.Cos(AngleIfAngleDeviation * Mathf.Deg2Rad);
	}
	public void RecalculateScale()
	{
		Vector4 currentDirToMove = material.GetVector("_DirectionToMove");
		float value = currentDirToMove.y +(AngleDeviation?1.2f:0);
		// Example: y=0.5 with AngleDeviation and 15.57° gives value 1.7, so the y scale rises by
		// about 1.64 and the position drops by about 0.82.
		transform.localScale = IdealLocalScale +Mathf.Abs(value)*Vector3.up * cosTheta;
		transform.localPosition = IdealLocalPosition -(value*0.5f)*Vector3.up *cosTheta;
	}
}

public class ScaleBoundsReference : MonoBehaviour {
	public ClothParameters upperCloth;
	public ClothParameters lowerPant;
	public ClothParameters leftSleeve;
	public ClothParameters rightSleeve;

	IEnumerator Start()
	{
		// Keeps Update from calling RecalculateScale before Init has set material.
		enabled = false;
		yield return new WaitForSeconds(3);
		upperCloth.Init();
		lowerPant.Init();
		leftSleeve.Init();
		rightSleeve.Init();
		enabled = true;
	}

	void Update()
	{
		upperCloth.RecalculateScale();
		lowerPant.RecalculateScale();
		leftSleeve.RecalculateScale();
		rightSleeve.RecalculateScale();

	}
}
