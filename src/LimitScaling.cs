using UnityEngine;
using System.Collections;

public class LimitScaling : MonoBehaviour 
{
	private Vector3 IdealScale;
	private Transform myTransform;

	public float minScaleFactor = 0.2f;
	public float maxScaleFactor = 3f;


	private float normalScale = 1;

	IEnumerator Start()
	{
		enabled = false;
		
		//set up our transform cache
		myTransform = transform;
		
		yield return new WaitForSeconds(2f);
		
		//okay, we can update now
		enabled = true;

		//store initial ideal scale
		IdealScale= myTransform.localScale;
		//store our normal scale
		normalScale = myTransform.localScale.x;
	}

	void LateUpdate()
	{
		float scaleFactor = myTransform.localScale.x / normalScale;

		//restrict our min and max scale factor
		if (scaleFactor > maxScaleFactor)
		{
			myTransform.localScale = IdealScale * maxScaleFactor;
		}
		else if (scaleFactor < minScaleFactor)
		{
			myTransform.localScale = IdealScale * minScaleFactor;
		}
	}
}
