/*
 * Stores one snapshot per emotion of a character head's parts and cycles through them. Each
 * CharacterAnimationState holds rest positions and scales for the eyes, pupils, ears, nose and
 * mouth. MegaAnimation eases the live transforms toward the current state's values every frame.
 * Each random emotion switch plays the state's mouth textures forward at 0.08-second steps, holds
 * the last frame for 3–6 seconds, plays them back, then switches again. Update reads the transform
 * fields that Load fills.
 */
using UnityEngine;

/// <summary>
/// Serializable, so an array of these can be edited as a field of MegaAnimation.
/// </summary>
[System.Serializable]
public class CharacterAnimationState
{
    /// <summary>
    /// Update compares this only against SOCKED, which gives the pupils their jumping motion.
    /// </summary>
    public MegaAnimation.EMOTION emotionName;
    public Transform HeadTransform;

    //eyes
    public Vector3[] Eye_ParentPosition;
    /// <summary>
    /// Index 0 is the left eye and index 1 the right, as in every paired array here.
    /// </summary>
    [HideInInspector]
    public Transform[] Eye_ParentTransform;
    /// <summary>
    /// Rest local positions and scales that Update eases the pupils toward.
    /// </summary>
    public Vector3[] Eye_PupilLocations, Eye_PupilScale;
    [HideInInspector]
    public Transform[] Eye_PupilTransform;

    //ears
    public Vector3[] Ear_Locations, Ear_Scale;
    [HideInInspector]
    public Transform[] Ear_Transform;

    //blink
    [HideInInspector]
    public Material[] BlinkMat;
    [HideInInspector]
    public Transform[] Blink_Transform;
    /// <summary>
    /// Load fills this by parsing each eyelid texture's name as an integer.
    /// </summary>
    public int[] Eye_IndexOfBlink;

    //nose
    [HideInInspector]
    public Transform Nose_Transform;
    public Vector3 NoseScale;
    public Vector3 NosePosition;

    //mouth
    [HideInInspector]
    public Material Mouth_Mat;
    [HideInInspector]
    public Transform Mouth_Transform;
    public Vector3 Mouth_Position;
    /// <summary>
    /// Mouth textures shown in order, then in reverse, by StartLipsAnimation.
    /// </summary>
    public Texture2D[] ArrayOfEmotionsWithFrames;
    public int Mouth_IndexOfMouthFrame;

    /// <summary>
    /// Finds each part under HeadTransform by fixed child names. Each part's current local position
    /// and scale become its rest target, replacing any values set in the inspector. The arrays are
    /// reallocated to length two, so the hierarchy must contain every name used here.
    /// </summary>
    public void Load()
    {
        #region Eye
        Eye_ParentTransform = new Transform[2];
        Eye_ParentPosition = new Vector3[2];
        // Find on "_Left" locates the left eye's parent; the pupil and eyelid lookups below go
        // through the same node.
        Eye_ParentTransform[0] = HeadTransform.FindChild("Eyes").FindChild("_EyeBallParent").Find("_Left");
        Eye_ParentPosition[0] = Eye_ParentTransform[0].localPosition;
        Eye_ParentTransform[1] = HeadTransform.FindChild("Eyes").FindChild("_EyeBallParent").Find("_Right");
        Eye_ParentPosition[1] = Eye_ParentTransform[1].localPosition;

        Eye_PupilTransform = new Transform[2];
        Eye_PupilLocations = new Vector3[2];
        Eye_PupilScale = new Vector3[2];
        Eye_PupilTransform[0] = Eye_ParentTransform[0].FindChild("Pupil_Left");
        Eye_PupilTransform[1] = Eye_ParentTransform[1].FindChild("Pupil_Right");
        Eye_PupilLocations[0] = Eye_PupilTransform[0].localPosition;
        Eye_PupilLocations[1] = Eye_PupilTransform[1].localPosition;
        Eye_PupilScale[0] = Eye_PupilTransform[0].localScale;
        Eye_PupilScale[1] = Eye_PupilTransform[1].localScale;
        #endregion

        #region Nose
        Nose_Transform = HeadTransform.FindChild("Nose");
        NoseScale = Nose_Transform.localScale;
        NosePosition = Nose_Transform.localPosition;
        #endregion

        #region Ears
        Ear_Transform = new Transform[2];
        Ear_Locations = new Vector3[2];
        Ear_Scale = new Vector3[2];
        Ear_Transform[0] = HeadTransform.FindChild("Ears").FindChild("EarLeft");
        Ear_Transform[1] = HeadTransform.FindChild("Ears").FindChild("EarRight");
        Ear_Locations[0] = Ear_Transform[0].localPosition;
        Ear_Locations[1] = Ear_Transform[1].localPosition;
        Ear_Scale[0] = Ear_Transform[0].localScale;
        Ear_Scale[1] = Ear_Transform[1].localScale;
        #endregion

        #region Mouth
        Mouth_Transform = HeadTransform.FindChild("Mouth");
        Mouth_Position = Mouth_Transform.localPosition;
        Mouth_Mat = Mouth_Transform.renderer.sharedMaterial;
        #endregion

        #region Blink
        Blink_Transform = new Transform[2];
        BlinkMat = new Material[2];
        Eye_IndexOfBlink = new int[2];

        Blink_Transform[0] = HeadTransform.FindChild("Eyes").FindChild("_EyeBallParent").Find("_Left").FindChild("EyeLid_Left");
        Blink_Transform[1] = HeadTransform.FindChild("Eyes").FindChild("_EyeBallParent").Find("_Right").FindChild("EyeLid_Right");
        // These are copies, so changes to BlinkMat leave the shared material assets untouched.
        BlinkMat[0] = Object.Instantiate(Blink_Transform[0].renderer.sharedMaterial) as Material;
        BlinkMat[1] = Object.Instantiate(Blink_Transform[1].renderer.sharedMaterial) as Material;

        // int.Parse throws FormatException unless the texture name is an integer string.
        Eye_IndexOfBlink[0] = int.Parse(BlinkMat[0].mainTexture.name);
        Eye_IndexOfBlink[1] = int.Parse(BlinkMat[1].mainTexture.name);
        #endregion

        // Asks Unity to unload assets that nothing references any more. The unloading runs
        // asynchronously.
        Resources.UnloadUnusedAssets();
    }
}

public class MegaAnimation : MonoBehaviour {
    /// <summary>
    /// Emotion labels; only SOCKED changes behaviour in this class.
    /// </summary>
    public enum EMOTION { NORMAL, EXITED, BLINK, HAPPY, OTHER, OTHER2, SAD, SOCKED, WORRIED, FROWN }
    
    /// <summary>
    /// Must hold at least one state: Start reads index 0, and SwitchEmotions picks from the whole
    /// array.
    /// </summary>
    public CharacterAnimationState[] Character_Boy;
	
    /// <summary>
    /// Current mouth frame and play direction, reset on every emotion switch.
    /// </summary>
    int indexOfLips;
    bool isLipAnimationForward = true;

    CharacterAnimationState currentAnimationState;


	// Use this for initialization
	void Start () {
        // The first state shows for five seconds before the first random switch.
        currentAnimationState = Character_Boy[0];
        Invoke("SwitchEmotions", 5);
	}

    void SwitchEmotions()
    {
        // The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
        // come up, including the current state.
        currentAnimationState = Character_Boy[Random.Range(0, Character_Boy.Length)];
        indexOfLips = 0;
        isLipAnimationForward = true;
        // Makes the shocked pupils pick a new offset on the next frame.
        EyeRandom = true;
        // Queues the first mouth frame through Invoke with zero delay.
        Invoke("StartLipsAnimation" , 0);
    }

    /// <summary>
    /// Shows the current frame, then steps the index and schedules itself. With three frames it
    /// shows 0, 1, 2 at 0.08 s apart, holds 2 for 3–6 s, then shows 2, 1, 0 and calls
    /// SwitchEmotions. That call restarts the loop, so the cycle never ends.
    /// </summary>
    void StartLipsAnimation()
    {
        currentAnimationState.Mouth_Mat.mainTexture = currentAnimationState.ArrayOfEmotionsWithFrames[indexOfLips];
        if(isLipAnimationForward)
        {
            indexOfLips++;
            if(indexOfLips == currentAnimationState.ArrayOfEmotionsWithFrames.Length)
            {
                // Steps back to the last valid frame so the reverse pass starts by showing it
                // again.
                indexOfLips--;
                isLipAnimationForward = false;
                // The float overload gives a hold of 3 to 6 seconds.
                Invoke("StartLipsAnimation" , Random.Range(3,6f));
                return;
            }
        }

        else
        {
            indexOfLips--;
            if(indexOfLips == -1)
            {
                // The -1 index is never used; SwitchEmotions resets it to 0.
                SwitchEmotions();
                return;
            }
        }

        Invoke("StartLipsAnimation" , 0.08f);
    }

    /// <summary>
    /// Gate for choosing a new shocked pupil offset. It is cleared after each pick and set again by
    /// Make_EyeRandomTrue 1–2 seconds later.
    /// </summary>
    bool EyeRandom;
    int signIndex;
    /// <summary>
    /// Offset the shocked pupils are pulled toward, in the pupils' local space.
    /// </summary>
    Vector3 localPos;

    void Make_EyeRandomTrue()
    {
        EyeRandom = true;
    }

	// Update is called once per frame
	void Update () {
        
        // Every part eases toward the current state's rest values at a rate of deltaTime × 2. A
        // new emotion therefore blends in over several frames instead of snapping.
        currentAnimationState.Eye_ParentTransform[0].localPosition = Vector3.Lerp(currentAnimationState.Eye_ParentTransform[0].localPosition, currentAnimationState.Eye_ParentPosition[0], Time.deltaTime * 2);
        currentAnimationState.Eye_ParentTransform[1].localPosition = Vector3.Lerp(currentAnimationState.Eye_ParentTransform[1].localPosition, currentAnimationState.Eye_ParentPosition[1], Time.deltaTime * 2);
        currentAnimationState.Nose_Transform.localPosition = Vector3.Lerp(currentAnimationState.Nose_Transform.localPosition, currentAnimationState.NosePosition, Time.deltaTime * 2);
        currentAnimationState.Nose_Transform.localScale = Vector3.Lerp(currentAnimationState.Nose_Transform.localScale, currentAnimationState.NoseScale, Time.deltaTime * 2);
        
        if (currentAnimationState.emotionName == EMOTION.SOCKED)
        {
            if (EyeRandom)
            {
                // signIndex cycles 1, 2, 0, so the offset steps through 0, +0.4 and -0.4 along
                // local up.
                signIndex++;
                signIndex %= 3;
                localPos = Vector3.up * 0.4f * (signIndex - 1);
                EyeRandom = false;
                Invoke("Make_EyeRandomTrue", Random.Range(1f, 2f));
            }

            // Interpolates from localPos, not from the current position, with t = deltaTime. At 60
            // fps the pupil sits about 98% of the way to localPos, so it jumps to each new offset.
            currentAnimationState.Eye_PupilTransform[0].localPosition = Vector3.Lerp(localPos, currentAnimationState.Eye_PupilLocations[0], Time.deltaTime);
            currentAnimationState.Eye_PupilTransform[1].localPosition = Vector3.Lerp(localPos, currentAnimationState.Eye_PupilLocations[1], Time.deltaTime);
        }

        else
        {
            // Outside SOCKED the pupils ease back from wherever they are toward their rest
            // positions.
            currentAnimationState.Eye_PupilTransform[0].localPosition = Vector3.Lerp(currentAnimationState.Eye_PupilTransform[0].localPosition, currentAnimationState.Eye_PupilLocations[0], Time.deltaTime * 2);
            currentAnimationState.Eye_PupilTransform[1].localPosition = Vector3.Lerp(currentAnimationState.Eye_PupilTransform[1].localPosition, currentAnimationState.Eye_PupilLocations[1], Time.deltaTime * 2);
        }
        // Pupil scales ease toward rest in every emotion.
        currentAnimationState.Eye_PupilTransform[0].localScale= Vector3.Lerp(currentAnimationState.Eye_PupilTransform[0].localScale, currentAnimationState.Eye_PupilScale[0], Time.deltaTime*2);
        currentAnimationState.Eye_PupilTransform[1].localScale = Vector3.Lerp(currentAnimationState.Eye_PupilTransform[1].localScale, currentAnimationState.Eye_PupilScale[1], Time.deltaTime * 2);
        
        // Ears ease toward their stored position and scale like the nose and eye parents.
        currentAnimationState.Ear_Transform[0].localPosition = Vector3.Lerp(currentAnimationState.Ear_Transform[0].localPosition, currentAnimationState.Ear_Locations[0], Time.deltaTime * 2);
        currentAnimationState.Ear_Transform[1].localPosition = Vector3.Lerp(currentAnimationState.Ear_Transform[1].localPosition, currentAnimationState.Ear_Locations[1], Time.deltaTime * 2);
        currentAnimationState.Ear_Transform[0].localScale = Vector3.Lerp(currentAnimationState.Ear_Transform[0].localScale, currentAnimationState.Ear_Scale[0], Time.deltaTime*2);
        currentAnimationState.Ear_Transform[1].localScale = Vector3.Lerp(currentAnimationState.Ear_Transform[1].localScale, currentAnimationState.Ear_Scale[1], Time.deltaTime*2);
	}
}
