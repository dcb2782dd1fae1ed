/*
 * Animates a character between saved poses. On start it records each child transform with its
 * local position, rotation and scale. Each press of A picks a random saved state and tweens every
 * part toward that state's coordinates using three eased curves. Alongside the tween it swaps eye
 * and mouth textures, either at once or as a frame sequence. The sequences are driven by
 * self-rescheduling Invoke calls that share one delay field and their index fields, so each new
 * expression first cancels whatever sequence is still running.
 */
using System.Collections.Generic;
using System.Linq;
using PRIDALIN;
using UnityEngine;

public class CharacterAnimationV3 : MonoBehaviour
{
	public Transform character;

	TransformState data1;

	public AnimationCurve animationCurve;

	public AnimationCurve animationAngleCurve;

	public AnimationCurve animationScaleCurve;

	PRIDALINAnimationCurve pridalinAnimCurve;

	PRIDALINAnimationCurve pridalinAngleAnimCurve;

	PRIDALINAnimationCurve pridalinAnimationScaleCurve;

	Transform[] CharacterParts;

	public List<LocalPositionEulersScale> CharaterPartsCoordinates;

	public Renderer[] EyesLeftRight = new Renderer[2];

	public Renderer Mouth;

	public Texture2D[] EyesTexForFrustated_Left = new Texture2D[1];

	public Texture2D[] EyesTexForFrustated_Right = new Texture2D[1];

	int indexOfFrustatedTex;

	/// <summary>
	/// Frame count for the expression at state index 2; with the 0.2 s tween the per-frame delay is
	/// 0.2 / 15 ≈ 0.0133 s.
	/// </summary>
	int maxIndexOfFrustratedTex = 15;

	/// <summary>
	/// Delay between frames, shared by the eye sequence and the lips sequence; a single Emotion
	/// call starts at most one of them.
	/// </summary>
	float delayOfSpriteAnimForFrustratedExpression;

	bool lastNormal = false;

	int Lastindex = 0;

	public Texture2D[] mouthTexByExpression = new Texture2D[3];

	int IndexOfEyeTextureToGo;

	public Texture2D[] smileTextureArray = new Texture2D[3];

	Texture2D[] lipsTexArray;

	int indexOfLipsAnim;

	public TransformState NormalState;

	/// <summary>
	/// NormalState is appended in Start, so it lands after any states set in the Inspector, while
	/// the first Emotion call in Start shows index 0.
	/// </summary>
	public List<TransformState> savedStates = new List<TransformState>();

	public bool SaveState;

	void Awake()
	{
		Animation2D.CacheAnimation2D(1);
	}

	void Start()
	{
		var state = character.SaveState();
		// Parts and coordinates are later paired purely by their position in these two
		// collections.
		CharacterParts = state.Keys.ToArray();
		CharaterPartsCoordinates = state._Value;
		pridalinAnimCurve = new PRIDALINAnimationCurve(animationCurve);
		pridalinAnimCurve.CorrectThePRIDALINCurve();
		pridalinAngleAnimCurve = new PRIDALINAnimationCurve(animationAngleCurve);
		pridalinAngleAnimCurve.CorrectThePRIDALINCurve();
		pridalinAnimationScaleCurve = new PRIDALINAnimationCurve(animationScaleCurve);
		pridalinAnimationScaleCurve.CorrectThePRIDALINCurve();
		savedStates.Add(this.NormalState);
		Emotion();
	}

	void Update()
	{
		if (InputX.GetKeyDown(KeyCode.A))
		{
			int index = Random.Range(0, savedStates.Count);
			print(index);
			Emotion(index);
		}
	}

	void Emotion(int stateIndex = 0)
	{
		// Stops any pending eye or lips frame call so frames from the previous expression cannot
		// interleave with the new one.
		CancelInvoke();
		lastNormal = !lastNormal;
		CharaterPartsCoordinates = savedStates[stateIndex]._Value;
		int indexOfCharacterParts = 0;
		float animationTime = .2f;
		foreach (var part in CharacterParts)
		{
			// Parts beyond the end of the chosen state's coordinate list are not tweened and keep
			// their current transform.
			if (indexOfCharacterParts < CharaterPartsCoordinates.Count)
			{
				var coord = CharaterPartsCoordinates[indexOfCharacterParts];
				Animation2D.DoAnimate(part, coord.LocalPosition, Animation2D.AnimationMode.LocalPosition, false, 0, pridalinAnimCurve,animationTime, Vector3.one);
				Animation2D.DoAnimate(part, coord.LocalEulers, Animation2D.AnimationMode.LocalEulers, false, .1f, pridalinAngleAnimCurve, animationTime, new Vector3(1, 1, 0));
				Animation2D.DoAnimate(part, coord.LocalScale, Animation2D.AnimationMode.LocalScale, false, .1f, pridalinAnimationScaleCurve, animationTime, Vector3.one);
				indexOfCharacterParts++;
				// Resets the eye frame counter so a sequence started below begins at frame 0.
				indexOfFrustatedTex = 0;
			}
		}
		bool mouthChange = true;
		// Example: state 3 shows 13 eye frames 0.2 / 13 ≈ 0.0154 s apart, so the last frame
		// appears at about 0.185 s, just before the 0.2 s tween ends.
		if (stateIndex == 3)
		{
			IndexOfEyeTextureToGo = 13;
			delayOfSpriteAnimForFrustratedExpression = animationTime / 13f;
			Invoke("ProcessFrustruted", 0);
		}
		else if (stateIndex == 2)
		{
			IndexOfEyeTextureToGo = maxIndexOfFrustratedTex;
			delayOfSpriteAnimForFrustratedExpression = animationTime / maxIndexOfFrustratedTex;
			Invoke("ProcessFrustruted", 0);
		}
		else if (stateIndex == 4)
		{
			IndexOfEyeTextureToGo = 13;
			delayOfSpriteAnimForFrustratedExpression = animationTime / IndexOfEyeTextureToGo;
			Invoke("ProcessFrustruted", 0);
		}
		else
		{
			if (stateIndex == 5)
			{
				lipsTexArray = smileTextureArray;
				delayOfSpriteAnimForFrustratedExpression = animationTime / lipsTexArray.Length;
				indexOfLipsAnim = 0;
				Invoke("ProcessLipsAnim", 0);
				// Skips the static mouth texture below, leaving the mouth to the smile frames.
				mouthChange = false;
			}
			// All states other than 2, 3 and 4 reset both eyes to the first texture.
			EyesLeftRight[0].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Left[0];
			EyesLeftRight[1].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Right[0];
		}
		if (mouthChange)
		{
			// Setting sharedMaterial changes the texture on every renderer that uses this
			// material, not only this mouth.
			Mouth.sharedMaterial.mainTexture = mouthTexByExpression[stateIndex];
		}
	}

	void ProcessFrustruted()
	{
		EyesLeftRight[0].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Left[indexOfFrustatedTex];
		EyesLeftRight[1].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Right[indexOfFrustatedTex];
		indexOfFrustatedTex++;
		// The counter is checked after showing a frame, so frames 0 to N−1 appear and no extra
		// call is queued once N is reached.
		if (indexOfFrustatedTex == IndexOfEyeTextureToGo)
		{
			return;
		}
		Invoke("ProcessFrustruted", delayOfSpriteAnimForFrustratedExpression);
	}

	void ProcessLipsAnim()
	{
		Mouth.sharedMaterial.mainTexture = lipsTexArray[indexOfLipsAnim];
		indexOfLipsAnim++;
		// Same stop rule as the eye chain: with 3 smile textures, frames 0, 1 and 2 are shown and
		// then the chain ends.
		if (indexOfLipsAnim == lipsTexArray.Length)
		{
			return;
		}
		Invoke("ProcessLipsAnim", delayOfSpriteAnimForFrustratedExpression);
	}
}
