/*
 * Empty component; attaching it changes nothing.
 */
using UnityEngine;

public class SoundFaceMask : MonoBehaviour {
	
}
