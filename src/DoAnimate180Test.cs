/*
 * Holds a Unity curve and a PRIDALINAnimationCurve for editing in the Inspector; it runs no logic.
 */
using PRIDALIN;
using UnityEngine;

public class DoAnimate180Test : MonoBehaviour {

    public AnimationCurve curve;

    public PRIDALINAnimationCurve pridalinCurve;

	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame

    void Update () {
	}
}
