/*
 * Uses Invoke from Start to turn ColorPickerManager on at 2 s, off at 5 s and on again at 7 s.
 * Each frame it copies the manager's last valid hit colour into this renderer's material.
 */
using UnityEngine;
using PRIDALIN;

public class ColorPickerDemo : MonoBehaviour {
	
	public Renderer ColorToBeAppliedHere;
	
	// Use this for initialization
	void Start ()
    {
	    Invoke("EnableColorPicker",2);
        Invoke("DisableColorPicker", 5);
        Invoke("EnableColorPicker", 7);
	}

    // Update is called once per frame
    void Update () {
        
	    // sharedMaterial edits the material asset itself, so every renderer using that material
	    // changes colour too.
	    ColorToBeAppliedHere.sharedMaterial.color = ColorPickerManager.Instance.ColorOfLastValidHittedObject;
    }
    
	void EnableColorPicker()
    {
	    ColorPickerManager.Instance.isEnabled = true;
    }

    void DisableColorPicker()
    {
        ColorPickerManager.Instance.isEnabled = false;
    }

    
	void SetToDefaultColor()
    {
        // DefaultColor is set first so that SetDefaultColor applies (1, 0.5, 1, 1).
        ColorPickerManager.Instance.DefaultColor = new Color(1,0.5f,1,1);
        ColorPickerManager.Instance.SetDefaultColor();
    }
}
