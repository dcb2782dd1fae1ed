/*
 * Makes an object act as a button on the download popup. Pressing it shrinks and tints it, and
 * releasing restores it. A finished click either closes the popup, or opens the store link and
 * then closes it, depending on the object's name.
 */
using UnityEngine;

public class PopupSelection : MonoBehaviour 
{
    public GameObject PopUpPerent;
    public DownloadPopUpAtStart_New PopupObject;
    
    public Color DefaultColor;
    public Color TouchedColor;
    public Vector3 TouchedScale;
    public Vector3 DefaultScale;
    
    public float ScaleFactor = 0.5f;
    private string ObjectName=string.Empty;


	void Start () 
    {
        ObjectName = gameObject.name;
        DefaultScale = transform.localScale;
        TouchedScale = DefaultScale*ScaleFactor;
    }
	
    void OnMouseDown()
    {
        transform.localScale = TouchedScale;
        transform.renderer.material.color = TouchedColor;
    }

    void OnMouseUp()
    {
        transform.localScale = DefaultScale;
        transform.renderer.material.color = DefaultColor;
    }

    void OnMouseUpAsButton()
    {
        // Only the object named NoToPopUp just closes the popup; any other name opens the store
        // page first.
        if(ObjectName == "NoToPopUp")
        {
            PopupObject.AnimateUpAndDestroy();        
        }
        else
        {
            PopupObject.OpenGameInMarket();
            PopupObject.AnimateUpAndDestroy();
        }
        transform.localScale = DefaultScale;
        transform.renderer.material.color = DefaultColor;
    }
}
