/*
 * After 0.1 s, gives the waxing plugin a default hair texture. It then puts the plugin's resulting
 * hair texture on the hair material and its masking texture into the cream material's _MaskTexture
 * slot.
 */
using UnityEngine;
using PRIDALIN;

public class WaxingPluginImplementation : MonoBehaviour {

	public WaxingLikePlugin waxingLikePlugin;
	
	public Material HairMaterial;
	public Material CreamMaterial;
	
	public Texture2D DefaultHairTexture;
	
	// Use this for initialization
	void Start () {
	    
		Invoke("Assign",0.1f);
	}
	
	void Assign()
	{
		// Must run before the next two lines, which read textures the plugin provides after this
		// assignment.
		waxingLikePlugin.AssignHairLikeTexture(DefaultHairTexture);
		
		HairMaterial.mainTexture = waxingLikePlugin.MainHairLikeTexture;
		CreamMaterial.SetTexture("_MaskTexture", waxingLikePlugin.OtherMaskingTexture);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
