/*
 * Without a promotion instance, loads the promotion scene instead; otherwise shows ads, registers
 * the more button and shows the home alert.
 */
using UnityEngine;
using PRIDALIN;

public class PromotionManager : MonoBehaviour {
	
	public	GameObject		PRIDALINMoreButton;

	void Awake(){

		if(!PRIDALINPromotionV2.Instance){
			Application.LoadLevel("PRIDALIN_PromotionUpdated");
			return;
		}
	}

	void	Start(){

		if(!PRIDALINPromotionV2.Instance)
			return;

		PRIDALINAdManager.ShowAds(true);

		PRIDALINPromotionV2.SetMoreBtn(PRIDALINMoreButton);

		PRIDALINPromotionV2.Instance.ShowHomeAlert();
		
	}

}
