/*
 * Holds the global button-sound switch and gives a click clip, kept across scene loads, to the
 * promotion instance if one exists.
 */
using UnityEngine;

public class PRIDALINExtraBtns
{
	public static bool isBtnSoundOn = true;
	
	public static void SetBtnAudioClip(AudioClip clip)
	{
		if(PRIDALINPromotionV2.Instance)
		{
			Object.DontDestroyOnLoad(clip);
			PRIDALINPromotionV2.Instance.BtnClickSound = clip;
		}
	}
}
