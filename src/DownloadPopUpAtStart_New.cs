/*
 * Shows a popup that promotes another game, once per run. LoadAndShow fetches a name and a package
 * name and builds a store link from them. After two seconds it animates the popup in and turns
 * input off. AnimateUpAndDestroy animates the popup back, turns input on again and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIDALIN;
using ANMiniJSON;

public class DownloadPopUpAtStart_New : MonoBehaviour 
{
    public PRIDALINAnimationCurve PopUpCurve;
    public PRIDALINAnimationCurve PopDownCurve;
    public GameObject MoreGamePopup;
    public TextMesh myGameName;
    public GameObject TranspernetBG;
    public Transform TargetPosition;

    private string GameLink=string.Empty;
    private float CurrentLength;
    public float MaximumLength=20.0f;
    public Transform GameNameParent;
    private Vector3 GameNameScale=Vector3.zero;
    private Vector3 StartPos;
    public static bool shown = false;

	void Start()
	{
        MoreGamePopup.SetActive(false);
        if(!shown)
        {
            shown = true;
            // scaleFactor is the reported ratio divided by the 4:3 reference and capped at 1, so
            // the object can only shrink; a ratio of 1.25 gives 0.9375.
            float referenceRatio = 1.3333334f;
            float currentRatio = UI.aspectRatio;
            float scaleFactor = currentRatio / referenceRatio;

            if(scaleFactor > 1)
                scaleFactor = 1;

            transform.localScale = transform.localScale*scaleFactor;
            StartCoroutine(LoadAndShow());
        }
	}

    IEnumerator LoadAndShow()
    {
        string url = "http://promo.example/PromoService.aspx";
        WWW loadPromoSheet = new WWW(url);
        yield return loadPromoSheet;            
        
        // A response of three characters or fewer counts as no promotion, and the popup stays
        // hidden.
        if(loadPromoSheet.error == null && loadPromoSheet.text.Length > 3 )
        {
            string data = loadPromoSheet.text;
            
            
            if(loadPromoSheet.error==null)
            {
				var decoded = ANMiniJSON.Json.Deserialize(data) as Dictionary<string ,object>;

                object gameName;
                object packageName;
				// A response that is not a JSON object, or that lacks Name or PackageName, ends
				// the coroutine with the popup still hidden.
				if(decoded == null || !decoded.TryGetValue("Name",out gameName) || !decoded.TryGetValue("PackageName",out packageName))
                {
                    yield break;
                }
                
                packageName = "market://details?id="+packageName;

                GameLink = (string)packageName;                
                
                yield return new WaitForSeconds(2.0f);   
                MoreGamePopup.SetActive(true);
                InputX.enabled = false;
                
                // The start position is saved before the animation so that AnimateUpAndDestroy can
                // send the popup back to it.
                StartPos = MoreGamePopup.transform.localPosition;
                
                Animation2D.DoAnimate(MoreGamePopup.transform,TargetPosition.transform.localPosition,Animation2D.AnimationMode.UPDOWN,false,0.0f,PopUpCurve,0.5f,new Vector3(0f,1f,0f));
                TranspernetBG.SetActive(true);
                
                myGameName.text = (string)gameName;

                CurrentLength = myGameName.text.Length;
                // A name longer than MaximumLength shrinks its parent evenly: a 25-character name
                // with the default limit of 20 gives 20/25 = 0.8 on x and y.
                if(CurrentLength > MaximumLength)
                {
                    float RelativeLength = MaximumLength/CurrentLength;
                    GameNameScale.x = GameNameScale.y = RelativeLength;
                    GameNameParent.localScale = GameNameScale;
                }				
            }
        }
    }
    
    
    
    public void AnimateUpAndDestroy()
    {
        Animation2D.DoAnimate(MoreGamePopup.transform,StartPos,Animation2D.AnimationMode.UPDOWN,false,0.0f,PopDownCurve,0.5f,new Vector3(0f,1f,0f));
        Invoke("EnableInput",1.0f);
        Destroy(gameObject,1.0f);
    }
    
    
    void EnableInput()
    {
        InputX.enabled = true;
    }
    
    public void OpenGameInMarket()
    {
        Application.OpenURL(GameLink);
    }
}
