/*
 * At start, reads the system language from PRIDALIN.PRIDALINLocalizationController and puts the matching
 * title texture on the renderer's shared material, which affects every renderer using that
 * material. Any language not listed falls back to English. All other texture fields are set to
 * null before Resources.UnloadUnusedAssets, so this component no longer references them when the
 * unload runs.
 */
using UnityEngine;

public class SetLocalizedTitleImage : MonoBehaviour {
	public Texture2D English;
	public Texture2D Arabic;
	public Texture2D Chinese;
	public Texture2D Spanish;
	public Texture2D Japanese;
	public Texture2D French;
	public Texture2D Russian;
	// Use this for initialization
	void Start () {
			SystemLanguage systemLanguage = PRIDALIN.PRIDALINLocalizationController.GetSystemLanguage;
		
		// Each branch must null every field except the chosen one; a language added here needs a
		// field, a branch and a null line in every other branch.
		if( systemLanguage == SystemLanguage.Arabic)
		{
			renderer.sharedMaterial.mainTexture = Arabic;
			
			English = null;		
			Chinese = null;		
			Spanish = null;		
			Japanese = null;		
			French = null;		
			Russian = null;		
		}
		else if(systemLanguage == SystemLanguage.Chinese)
		{
			renderer.sharedMaterial.mainTexture = Chinese;
			
			English = null;		
			Arabic = null;		
			Spanish = null;		
			Japanese = null;		
			French = null;		
			Russian = null;		
		}
		else if(systemLanguage == SystemLanguage.Spanish)
		{
			renderer.sharedMaterial.mainTexture = Spanish;
			
			English = null;		
			Arabic = null;		
			Chinese = null;		
			Japanese = null;		
			French = null;		
			Russian = null;		
		}
		else if(systemLanguage == SystemLanguage.Japanese)
		{
			renderer.sharedMaterial.mainTexture = Japanese;
			English = null;		
			Arabic = null;		
			Chinese = null;		
			Spanish = null;		
			French = null;		
			Russian = null;		
		}
		else if(systemLanguage == SystemLanguage.French)
		{
			renderer.sharedMaterial.mainTexture = French;
			English = null;		
			Arabic = null;		
			Chinese = null;		
			Spanish = null;		
			Japanese = null;		
			Russian = null;		
		}
		else if(systemLanguage == SystemLanguage.Russian)
		{
			renderer.sharedMaterial.mainTexture = Russian;
			English = null;		
			Arabic = null;		
			Chinese = null;		
			Spanish = null;		
			Japanese = null;		
			French = null;		
		}
		else
		{
			renderer.sharedMaterial.mainTexture = English;
			Arabic = null;		
			Chinese = null;		
			Spanish = null;		
			Japanese = null;		
			French = null;		
			Russian = null;		
			
		}
		
		Resources.UnloadUnusedAssets();
	}
}
