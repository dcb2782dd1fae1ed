/*
 * Holds the play area's audio clips for other scripts, which reach them through the static
 * Instance. Instance is only set in Start, so reading it before then gives null. Start plays the
 * ambience on the attached AudioSource and queues the opening instruction one second later.
 * PlayDesignClothInstruction queues the dress-design vocal three seconds out.
 */
using UnityEngine;

public class PlayAreaSoundManager : MonoBehaviour
{
	public static PlayAreaSoundManager Instance;

	public AudioClip AmbienceSound;
	public AudioClip BoxTapSound;
	public AudioClip BoxUnWrapSound;
	public AudioClip HatsTapSound;
	public AudioClip SunGlassesTapSound;

	public AudioClip StartInstructionSound;
	public AudioClip DressDesignVocal;
	public AudioClip Sleeve;
	public AudioClip Shirts;
	public AudioClip Pants;
	public AudioClip Patterns;
	public AudioClip Colors;
	public AudioClip Buttons;
	public AudioClip ClipArt;
	public AudioClip DressMenuFX;
	public AudioClip SewingSoundFx;
	public AudioClip PatternChangeFx;
	public AudioClip ScissorCutFx;
	public AudioClip HatChange;
	public AudioClip GogglesChange;
	
	public AudioClip ButtonTouchSound;

	public AudioClip[] PraisingVocalsList;
	public AudioClip [] SmallAppretiationVocalsList;
	
	public ExpressionSounds expressionSound;
	
	public AudioClip RandomAppretiationSound
	{
		get{ 
			// The int overload of Random.Range excludes its upper bound, so any index from 0 to
			// Length-1 can be picked; an empty array throws.
			return SmallAppretiationVocalsList[ Random.Range(0,SmallAppretiationVocalsList.Length) ];
		}
	}

	void Start ()
	{
		Instance = this;
		audio.clip = AmbienceSound;
		audio.Play ();

		// Invoke finds the method by its string name, so renaming PlayStartingInstruction breaks
		// this call without a compile error.
		Invoke ("PlayStartingInstruction", 1f);
	}

	void PlayStartingInstruction ()
	{
		PRIDALIN.SoundPlayer.Play2DSound (StartInstructionSound);
	}

	public void PlayDesignClothInstruction ()
	{
		Invoke ("_PlayDesignClothInstruction", 3);
	}

	void _PlayDesignClothInstruction ()
	{
		PRIDALIN.SoundPlayer.Play2DSound(DressDesignVocal);
	}
}
