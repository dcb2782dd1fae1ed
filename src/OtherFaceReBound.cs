/*
 * When the object stops being visible to any camera, it waits one second, disables InputX, and
 * eases its local position toward a fixed target for one second before enabling InputX again.
 */
using UnityEngine;
using System.Collections;
using PRIDALIN;

public class OtherFaceReBound : MonoBehaviour {

	Vector3 targetPosition = new Vector3(-0.467628f, -0.02324915f, -3.624195f);
	
	void OnBecameInvisible ()
	{
		StartCoroutine(Lerp());
	}
	
	IEnumerator Lerp ()
	{
		yield return new WaitForSeconds(1);
		InputX.enabled = false;
		
		
		float timeStarted = Time.time;
		
		while(Time.time - timeStarted < 1f)
		{
			// Moves 20×deltaTime of the remaining gap each frame, so at 60 fps about a third of
			// the gap closes per frame.
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime*20);
			yield return new WaitForEndOfFrame();
		}
		
		InputX.enabled = true;
	}
}
