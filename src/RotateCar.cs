/*
 * Rotates its object about the world-space up axis every frame, at rotateSpeed degrees per second.
 */
using UnityEngine;

public class RotateCar : MonoBehaviour {
	
	public float rotateSpeed = 100.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
	}
}
