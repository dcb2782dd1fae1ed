/*
 * Every frame, sets hideFlags to None on each direct child, so they show in the hierarchy and are
 * saved.
 */
using UnityEngine;

public class ShowAll : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		foreach(Transform tr in transform)
		{
			tr.gameObject.hideFlags = HideFlags.None;
		}
	}
}
