/*
 * Tweens a character between saved poses and changes its face textures to match. Start snapshots
 * the character's parts, builds corrected PRIDALIN curves from the three Unity curves, and plays
 * pose 0; pressing A plays a random saved pose. Emotion tweens each part's local position,
 * rotation and scale over 0.2 s. Depending on the pose index, it then steps through eye frames,
 * plays the smile lip frames or sets a fixed mouth texture.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDALIN;

public class CharacterAnimationV2 : MonoBehaviour
{   
    public Transform character;   
    private TransformState data1;
    public AnimationCurve animationCurve;
    public AnimationCurve animationAngleCurve;
    public AnimationCurve animationScaleCurve;

    private PRIDALINAnimationCurve pridalinAnimCurve;
    private PRIDALINAnimationCurve pridalinAngleAnimCurve;
    private PRIDALINAnimationCurve pridalinAnimationScaleCurve;
    private Transform[] CharacterParts;
    public List<LocalPositionEulersScale> CharaterPartsCoordinates;

    public Renderer[] EyesLeftRight = new Renderer[2];
    public Renderer Mouth;

    public Texture2D[] EyesTexForFrustated_Left = new Texture2D[1];
    public Texture2D[] EyesTexForFrustated_Right = new Texture2D[1];

    private int indexOfFrustatedTex = 0;
    private float delayOfSpriteAnimForFrustratedExpression = 0;
    private bool lastNormal = false;
    private int Lastindex = 0;

    private int maxIndexOfFrustratedTex = 15;
    private int IndexOfEyeTextureToGo = 0;

    public Texture2D[] mouthTexByExpression = new Texture2D[3];
    private Texture2D[] lipsTexArray;
    private int indexOfLipsAnim = 0;
    public Texture2D[] smileTextureArray = new Texture2D[3];

   public TransformState NormalState;
   public bool SaveState = false;
   public List<TransformState> savedStates = new List<TransformState>();

    void Awake()
    {
        // Runs in Awake, so it happens before any DoAnimate call in Start.
        Animation2D.CacheAnimation2D(1);
    }
    void Start()
    {
        TransformState state = character.SaveState();
         // Emotion pairs parts with saved coordinates by position, so every saved state must list
         // the parts in this same order.
         CharacterParts = state.Keys.ToArray();
         CharaterPartsCoordinates = state._Value;

        
        pridalinAnimCurve = new PRIDALINAnimationCurve(animationCurve);
        pridalinAnimCurve.CorrectThePRIDALINCurve();

        pridalinAngleAnimCurve = new PRIDALINAnimationCurve(animationAngleCurve);
        pridalinAngleAnimCurve.CorrectThePRIDALINCurve();

        pridalinAnimationScaleCurve = new PRIDALINAnimationCurve(animationScaleCurve);
        pridalinAnimationScaleCurve.CorrectThePRIDALINCurve();

        // NormalState is appended after any states set in the inspector, so Emotion(0) uses it
        // only when that list starts empty.
        savedStates.Add(NormalState);

        Emotion(0);
    }

    void Emotion(int stateIndex)
    {
        CancelInvoke();
        lastNormal = !lastNormal;
        CharaterPartsCoordinates = savedStates[stateIndex]._Value;
        int index = 0;
        float animTime = .2f;
        foreach (Transform part in CharacterParts)
        {
            // Parts beyond the length of the saved state are left where they are.
            if (index < CharaterPartsCoordinates.Count)
            {
                LocalPositionEulersScale coord = CharaterPartsCoordinates[index];                

                Animation2D.DoAnimate(part, coord.LocalPosition, Animation2D.AnimationMode.MoveLocal, false,
                                    0, pridalinAnimCurve, animTime, Vector3.one);

                Animation2D.DoAnimate(part, coord.LocalEulers, Animation2D.AnimationMode.Rotate, false,
                                    0.1f, pridalinAngleAnimCurve, animTime, new Vector3(1.0f, 1.0f, 0.0f));

                Animation2D.DoAnimate(part, coord.LocalScale, Animation2D.AnimationMode.Scale, false,
                                    0.1f, pridalinAnimationScaleCurve, animTime, Vector3.one);
                index++;
                indexOfFrustatedTex = 0;
            }          
        }

        bool changeMouth = true;

        if (stateIndex == 3)
        {
            IndexOfEyeTextureToGo = 13;
            // Spreads the eye frames over the 0.2 s tween: 0.2 / 13 is about 0.015 s per frame, or
            // 0.2 / 15 is about 0.013 s for index 2.
            delayOfSpriteAnimForFrustratedExpression = animTime / 13;
            Invoke("ProcessFrustruted", 0);
        }
        else if (stateIndex == 2)
        {
            IndexOfEyeTextureToGo = maxIndexOfFrustratedTex;
            delayOfSpriteAnimForFrustratedExpression = animTime / maxIndexOfFrustratedTex;
            Invoke("ProcessFrustruted", 0);
           
        }
        else if (stateIndex == 4)
        {
            IndexOfEyeTextureToGo = 13;
            delayOfSpriteAnimForFrustratedExpression = animTime / IndexOfEyeTextureToGo;
            Invoke("ProcessFrustruted", 0);
        }
        else
        {
            if (stateIndex == 5)
            {
                lipsTexArray = smileTextureArray;
                delayOfSpriteAnimForFrustratedExpression = animTime / lipsTexArray.Length;
                indexOfLipsAnim = 0;
                Invoke("ProcessLipsAnim", 0);
                changeMouth = false;
            }
            EyesLeftRight[0].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Left[0];
            EyesLeftRight[1].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Right[0];
        }

        // mouthTexByExpression needs an entry for every pose index except 5, which plays the smile
        // frames instead.
        if (changeMouth)
            Mouth.sharedMaterial.mainTexture = mouthTexByExpression[stateIndex];
    }

    void ProcessFrustruted()
    {      
        // Shows one frame per call and stops after frame IndexOfEyeTextureToGo - 1, so both eye
        // arrays need at least 13 entries, or 15 for index 2. Writing sharedMaterial also changes
        // every other renderer that uses these materials.
        EyesLeftRight[0].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Left[indexOfFrustatedTex];
        EyesLeftRight[1].renderer.sharedMaterial.mainTexture = EyesTexForFrustated_Right[indexOfFrustatedTex];
        indexOfFrustatedTex++;
        if (indexOfFrustatedTex == IndexOfEyeTextureToGo)
            return;
        Invoke("ProcessFrustruted", delayOfSpriteAnimForFrustratedExpression);
    }

    /// <summary>
    /// Like ProcessFrustruted, this shows one frame per call and ends with the last smile frame on
    /// screen.
    /// </summary>
    void ProcessLipsAnim()
    {    
        Mouth.sharedMaterial.mainTexture = lipsTexArray[indexOfLipsAnim];        
        indexOfLipsAnim++;
        if (indexOfLipsAnim == lipsTexArray.Length)
            return;
        Invoke("ProcessLipsAnim", delayOfSpriteAnimForFrustratedExpression);
    }

    // Update is called once per frame
    void Update()
    {        
        if (InputX.GetKeyDown(KeyCode.A))
        {
            // The int Range excludes Count, so any saved pose can be picked, including the one
            // already shown.
            int randomIndex = Random.Range(0, savedStates.Count);
            Emotion(randomIndex);
        }
    }
}
