/*
 * At start, launches one looping PRIDALIN.Animation2D RotateBy1 animation of this transform by Angle,
 * lasting duration seconds on curve.
 */
using UnityEngine;

public class RotateAnimationLoop : MonoBehaviour { 

	public Vector3 Angle;
	public float duration;
	public PRIDALIN.PRIDALINAnimationCurve curve;
	
	void Start () {
	PRIDALIN.Animation2D.DoAnimate(transform,Angle,PRIDALIN.Animation2D.AnimationMode.RotateBy1,true,0,curve,duration,Vector3.one);
	}
}
