/*
 * Moves a transform's local position from a start point toward a target after a delay, snapping to
 * the target once every axis is within 0.01. Instance is set in Start.
 */
using UnityEngine;
using System.Collections;

public class PRIDALINSmoothAnimation : MonoBehaviour
{
	public static PRIDALINSmoothAnimation Instance;
	void Start ()
	{
		Instance = this;
	}
	
	public void Animate(Transform t,Vector3 From, Vector3 To, float Speed, float delay)
	{
		StartCoroutine(AnimateActual(t,From,To,Speed,delay));
	}
	
	IEnumerator AnimateActual(Transform t, Vector3 From, Vector3 To, float Speed, float delay)
	{
		t.localPosition = From;
		yield return new WaitForSeconds(delay);
		
		do
		{
			// Each step covers Speed times deltaTime of the remaining gap, so motion slows near
			// the target.
			t.localPosition = Vector3.Lerp(t.localPosition, To, Speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		while(!isApproxEqual(t.localPosition, To, 0.01f));
		t.localPosition = To;
	}
	
	bool isApproxEqual(Vector3 v1, Vector3 v2, float error)
	{
		Vector3 dist = v1 - v2;
		if( Mathf.Abs(dist.x) > error ||
		    Mathf.Abs(dist.y) > error ||
		    Mathf.Abs(dist.z) > error)
		{
			return false;
		}
		return true;
	}
	
}
