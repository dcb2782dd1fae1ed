using UnityEngine;

public class PrintMousePosition : MonoBehaviour {
	public bool ScreenNormalized;
	// Use this for initialization
	void Start () {
	
	}
}
