/*
 * Swings the local y rotation back and forth around its starting angle: with Min=-10 and Max=10,
 * the offset moves between -10 and 10 degrees.
 */
using UnityEngine;

public class RotationPingPong : MonoBehaviour {
public float Speed;
public float Max;
public float Min;
	Vector3 IdealEulers;
	Transform myTransform;

	void Start () {
		myTransform = transform;
		IdealEulers = myTransform.localEulerAngles;
	}

	void Update () {
		float value = Mathf.PingPong(Time.time * Speed, Max - Min) + Min;
		value = IdealEulers.y +value;

		Vector3 newEulers = myTransform.localEulerAngles;
		newEulers.y = value;
		myTransform.localEulerAngles = newEulers;
	}
}
