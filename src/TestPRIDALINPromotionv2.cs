/*
 * Pressing P calls MoreAction on the promotion instance, to test which popup it picks.
 */
using UnityEngine;
using System.Collections;

public class TestPRIDALINPromotionv2 : MonoBehaviour
{
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(10);
	}
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.P))
		{
			PRIDALINPromotionV2.Instance.MoreAction();
		}
	}
}
