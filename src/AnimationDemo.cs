/*
 * Provides vector interpolation helpers and a component that pulses its object's scale while
 * shifting its position in step with that scale.
 */
using System;
using PRIDALIN;
using UnityEngine;

public static class PrileTecInterpolation
{
	public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		return Vector3.Lerp(from, to, t);
	}

	public static Vector3 Slerp(Vector3 from, Vector3 to, float t)
	{
		return Vector3.Slerp(from, to, t);
	}

	public static Vector3 LerpCurve(Vector3 from, Vector3 to, float t, AnimationCurve curve)
	{
		return Vector3.Slerp(from, to, curve.Evaluate(t));
	}

	public static Vector3 LerpValueCurve(Vector3 from, Vector3 to, float t, AnimationCurve curve)
	{
		return Vector3.one + Vector3.one * curve.Evaluate(Time.time * 0.1f) * 3;

	}
}

public class AnimationDemo : MonoBehaviour {

	private Vector3 _Target;

	public AnimationCurve curve1, curve2;

	Vector3 NormalScale;
	Vector3 LocalPostion;
	public Vector3 LocalPosToScale;

	// Use this for initialization
	void Start ()
	{
		_Target = transform.position;
		NormalScale = transform.localScale;
		LocalPostion = transform.localPosition;

	}
	
	// Update is called once per frame

	void Update ()
	{

		if (InputX.GetMouseButtonUp(0))
		{

			Vector2 mousePosition = InputX.mousePosition;
			// The target is the point 10 world units along the camera ray through the mouse.
			_Target = Camera.main.ScreenPointToRay(mousePosition).GetPoint(10);
		}

		// Goes from 1 to 3 and back every 4 seconds: at 0.5 s it is 1.5, at 3 s it is 2.
		float pingPongValue = Mathf.PingPong(Time.time, 2f) + 1;
		var finalS = NormalScale * pingPongValue;

		// Each frame closes a Time.deltaTime fraction of the remaining gap, so the scale trails
		// the pulse smoothly.
		transform.localScale = Vector3.Lerp(transform.localScale, finalS, Time.deltaTime);
		// The offset is LocalPosToScale times the scale per axis: (0, 0.5, 0) at scale 2 gives (0,
		// 1, 0) above the start position.
		transform.localPosition = LocalPostion + VectorMultiply(LocalPosToScale, transform.localScale);

	}

	Vector3 VectorMultiply(Vector3 v1, Vector3 v2)
	{
		return new Vector3(v1.x * v2.x, v1.y * v2.y, v1.z * v2.z);
	}

}
