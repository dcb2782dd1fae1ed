/*
 * Component holding only a camera reference, assignable in the Inspector.
 */
using UnityEngine;

public class PerspectiveCameraObjectScaling : MonoBehaviour {
	
	public Camera assignedCamera;

}
