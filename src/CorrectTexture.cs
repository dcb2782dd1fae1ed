/*
 * Creates a blank 1×1 texture in the public tex field when the scene starts.
 */
using UnityEngine;

public class CorrectTexture : MonoBehaviour {

	public Texture2D tex;


	void Start () {
		string path = "Assets/buttons-back@2x~iphone.png";
		tex = new Texture2D(1, 1);
	}
	
	void Update () {
		
	}
}
