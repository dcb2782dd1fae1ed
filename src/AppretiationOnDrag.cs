/*
 * Component with empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;

public class AppretiationOnDrag : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
