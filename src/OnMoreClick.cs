/*
 * Runs the promotion's MoreAction on a click, only while InputX is enabled.
 */
using UnityEngine;
using PRIDALIN;

public class OnMoreClick : MonoBehaviour {

			// Use this for initialization
	void Start () {
	}

	void OnMouseUpAsButton(){
		if(InputX.enabled){
			PRIDALINPromotionV2.Instance.MoreAction();
		}
	}

}
