/*
 * Component whose Start only assigns a local string and has no other effect.
 */
using UnityEngine;

public class ReadOnly : MonoBehaviour {
 
	// Use this for initialization
	void Start () 
	{
		string abc = "/Volumes/Unity3d - 3dAnimation/facture_pato.png";
	}
	
}
