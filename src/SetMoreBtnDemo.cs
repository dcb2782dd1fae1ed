using UnityEngine;

public class SetMoreBtnDemo : MonoBehaviour
{
	public GameObject btn;
	
	// Use this for initialization
	void Start ()
	{
		PRIDALINPromotionV2.SetMoreBtn(btn);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
