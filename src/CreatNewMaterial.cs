/*
 * Reads renderer.material at start, which gives this renderer its own material instance.
 */
using UnityEngine;

public class CreatNewMaterial : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Material material = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
