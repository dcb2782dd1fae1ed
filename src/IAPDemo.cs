/*
 * An empty MonoBehaviour; adding it to a GameObject adds no behaviour.
 */
using UnityEngine;
using PRIDALIN;

public class IAPDemo : MonoBehaviour {
	
}
