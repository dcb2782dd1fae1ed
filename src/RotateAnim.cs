/*
 * Corrects the assigned curve, then starts a single Animation2D rotation toward (0, 180, 10) with
 * it, passing 2.0 and (0, 0, 1).
 */
using UnityEngine;
using PRIDALIN;

public class RotateAnim : MonoBehaviour {
    public PRIDALINAnimationCurve pridalinCurve;
	// Use this for initialization
	void Start ()
    {
        GeneralExtension.CorrectThePRIDALINCurve(pridalinCurve);
        Animation2D.DoAnimate(transform, new Vector3(0, 180, 10), Animation2D.AnimationMode.Rotate, false, 0,
        pridalinCurve, 2.0f, new Vector3(0, 0, 1));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
