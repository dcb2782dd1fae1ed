/*
 * Spins the object about its local z axis at speed degrees per second, but only while InputX
 * reports no touches.
 */
using UnityEngine;

public class ShareScreenButtonRotate : MonoBehaviour {

	Transform myTransform;
public float speed = 4;

	void Start () {
		myTransform = transform;
	}

	void Update () {
		if(PRIDALIN.InputX.touches ==null || PRIDALIN.InputX.touches.Length==0){
		myTransform.Rotate(Vector3.forward*Time.deltaTime*speed);
		}
	}
}
