/*
 * Drives idle facial motion with Invoke timers that reschedule themselves: a new head tilt every 1
 * to 2 s that Update eases toward, new eye targets every 2 to 4 s, a blink every 5 to 6 s and a
 * random mouth emotion every 7 to 8 s. Timers are found by method name, so renaming a method
 * breaks its loop. RandomLips and the sequential lip runs form a separate mouth loop that
 * InitAnimations does not start.
 */
using UnityEngine;

public class WholeFacialAnimation : MonoBehaviour
{
    public EyesAnimation eyesAnimation;
    public Texture2D[] RandomLipsTextures;
    public Material lipsMaterial;

    public Texture2D[] LipsAnimationTex_1;
    public Texture2D[] LipsAnimationTex_2;

    private int blink_indexOfTexture = 0;
    public Texture2D[] BlinkTextures;
    public Material blinkMaterial;
    private bool blinkForward = true;


    /// <summary>
    /// Filled in Start so that emotionIndex 0 to 6 selects LipsAnimationTex_1 to LipsAnimationTex_7
    /// in that order.
    /// </summary>
    public TextureArray[] lipsEmotionsTexArr = new TextureArray[7];

    public Texture2D[] LipsAnimationTex_3;
    public Texture2D[] LipsAnimationTex_4;
    public Texture2D[] LipsAnimationTex_5;
    public Texture2D[] LipsAnimationTex_6;
    public Texture2D[] LipsAnimationTex_7;

    private bool islipsEmotionForward = false;
    private int lipsEmotionTexIndex = 0;
    private int emotionIndex = 0;

    public Transform WholeFace;

    // Rotations
    public float Face_TargetAngle = 0;


    // Use this for initialization
    void Start()
    {


        lipsEmotionsTexArr[0].texArr = LipsAnimationTex_1;
        lipsEmotionsTexArr[1].texArr = LipsAnimationTex_2;
        lipsEmotionsTexArr[2].texArr = LipsAnimationTex_3;
        lipsEmotionsTexArr[3].texArr = LipsAnimationTex_4;
        lipsEmotionsTexArr[4].texArr = LipsAnimationTex_5;
        lipsEmotionsTexArr[5].texArr = LipsAnimationTex_6;
        lipsEmotionsTexArr[6].texArr = LipsAnimationTex_7;

        InitAnimations();
    }


    /// <summary>
    /// Each loop is started once here and then reschedules itself, so calling this again while they
    /// run adds a second copy of every timer.
    /// </summary>
    public void InitAnimations()
    {
        Invoke("FaceRotationRandom", 0f);
        Invoke("RandomEyesAnimation", Random.Range(2f, 4f));

        Invoke("InitBlink", 0f);
        Invoke("InitRandomEmotions", 0f);

    }

    /// <summary>
    /// Only calls scheduled under these three names are cancelled; the blink and emotion loops keep
    /// running.
    /// </summary>
    private void DisableAnimations()
    {
        CancelInvoke("FaceRotationRandom");
        CancelInvoke("RandomLips");
        CancelInvoke("RandomEyesAnimation");
    }

    private void InitBlink()
    {       
        blinkForward = true;
        blink_indexOfTexture = 0;
        Invoke("Blink", 0.1f);
        Invoke("InitBlink", Random.Range(5f, 6f));
    }

    private void Blink()
    {      
        // Walks the frames up and back down, one per call; with 3 frames it shows 0, 1, 2, 2, 1, 0
        // and stops when the index reaches -1. The last frame shows twice because the index is
        // stepped back before reversing.
        blinkMaterial.mainTexture = BlinkTextures[blink_indexOfTexture];
      
        if (blinkForward)
        {
            blink_indexOfTexture++;
            if (blink_indexOfTexture == BlinkTextures.Length)
            {
                blink_indexOfTexture--;
                blinkForward = false;
            }
        }
        else
        {
            blink_indexOfTexture--;

            if (blink_indexOfTexture == -1)
                return;
        }
        Invoke("Blink", 0.01f);
    }

    // emotions

    private void InitRandomEmotions()
    {
        lipsEmotionTexIndex = 0;
        islipsEmotionForward = true;       

        do
        {
            // The int Range excludes 100, so this yields 0 to 6, and 1 is rerolled, so
            // LipsAnimationTex_2 never plays here. Example: 15 % 7 = 1 is rerolled, while 16 % 7 =
            // 2 is kept.
            emotionIndex = Random.Range(0, 100) % 7;
        } while (emotionIndex == 1);

        Invoke("LipsAnimation", 0.1f);
        Invoke("InitRandomEmotions", Random.Range(7f, 8f));
    }

    private void LipsAnimation()
    {
        // Uses the same up-and-back walk as Blink, at 0.08 s per frame, with a 3 s hold on the
        // last frame before reversing. It stops after frame 0 is shown again.
        lipsMaterial.mainTexture = lipsEmotionsTexArr[emotionIndex].texArr[lipsEmotionTexIndex];
        if (islipsEmotionForward)
        {
            lipsEmotionTexIndex++;
            if (lipsEmotionTexIndex == lipsEmotionsTexArr[emotionIndex].texArr.Length)
            {
                lipsEmotionTexIndex--;
                islipsEmotionForward = false;
                Invoke("LipsAnimation", 3f);
                return;
            }
        }
        else
        {
            lipsEmotionTexIndex--;
            if (lipsEmotionTexIndex < 0)
                return;
        }
        Invoke("LipsAnimation", 0.08f);
    }


    void FaceRotationRandom()
    {
        Face_TargetAngle = Random.Range(-3f, 3f);
        Invoke("FaceRotationRandom", Random.Range(1f, 2f));
    }

    void LerpFace()
    {
        Vector3 currentAngle = WholeFace.eulerAngles;
      
        // eulerAngles reports 0 to 360, so a tilt of -3 reads as 357, and LerpAngle takes the
        // short way round. At 60 fps, deltaTime*2 closes about a thirtieth of the gap per frame.
        currentAngle.z = Mathf.LerpAngle(currentAngle.z, Face_TargetAngle, Time.deltaTime * 2);       
        WholeFace.eulerAngles = currentAngle;
    }

    private void RandomLips()
    {
        lipsMaterial.mainTexture = RandomLipsTextures[Random.Range(0, RandomLipsTextures.Length)];
       // Range(0, 5) gives 0 to 4, so each change has a 1 in 5 chance of starting the sequential
       // run instead of picking another frame.
       if (Random.Range(0, 5) == 0)
            Invoke("StartSequencialLipsAnimations", 0);
       else
            Invoke("RandomLips", Random.Range(2f, 4f));
    }

    private void RandomEyesAnimation()
    {
        // insideUnitCircle is a 2D point, so z is cleared. Both eyes get the same offset, at most
        // radiusOfEyes from their ideal spots.
        Vector3 v = Random.insideUnitCircle * eyesAnimation.radiusOfEyes;
        v.z = 0;
        eyesAnimation.TargetEyesLocation.Right = eyesAnimation.IdealEyesLocation.Right + v;        
        eyesAnimation.TargetEyesLocation.Left = eyesAnimation.IdealEyesLocation.Left + v;

        Invoke("RandomEyesAnimation", Random.Range(2f, 4f));
    }

    private void Stop_SequencialLipsAnimations()
    {      
        // Resetting the index lets the next sequential run start at its first frame; RandomLips
        // resumes 1 s later, which closes the loop.
        IndexOfImage_2 = 0;
        Invoke("RandomLips", 1);
        CancelInvoke("LipsAnimation_1");
        CancelInvoke("LipsAnimation_2");
    }

    private void StartSequencialLipsAnimations()
    {
        Invoke("LipsAnimation_2", 1.0f);      
    }

    int IndexOfImage_1 = 0;
    private void LipsAnimation_1()
    {
        lipsMaterial.mainTexture = LipsAnimationTex_1[IndexOfImage_1];
        IndexOfImage_1 = IndexOfImage_1 + 1;
        if (IndexOfImage_1 == LipsAnimationTex_1.Length)
            IndexOfImage_1 = 0;

        Invoke("LipsAnimation_1", 0.1f);
    }

    int IndexOfImage_2 = 0;
    private void LipsAnimation_2()
    {
        lipsMaterial.mainTexture = LipsAnimationTex_2[IndexOfImage_2];
        IndexOfImage_2 = IndexOfImage_2 + 1;
        if (IndexOfImage_2 == LipsAnimationTex_2.Length)
        {
            Invoke("Stop_SequencialLipsAnimations", 0);            
        }
        else
            Invoke("LipsAnimation_2", 0.1f);
    }

    private void Update()
    {
        LerpFace();
    }
}
