/*
 * Animates a face. One randomly chosen AnimationParameters entry animates every frame and is
 * swapped every 2 to 4 seconds, with a sound when the sound manager exists. While mouse button 0
 * is held, the face and both pupils shift toward the pointer's direction from screen centre. Start
 * must run first: it hands the four materials to AnimationParameters, records rest positions and
 * finds the pupils by a fixed child path.
 */
using UnityEngine;
using PRIDALIN;

public class FaceLookUp:MonoBehaviour
{
	public AnimationParameters[] animations;
	public Renderer Rndr_EyeLeft;
	public Renderer Rndr_EyeRight;
	public Renderer Rndr_Mouth;
	public Renderer Rndr_Nose;
	public Transform toLookUp;
	[HideInInspector] public Vector3 defaultPos;
	public float maxMove = 0.1f;
	public float maxMoveEyePupils = 0.1f;

	[HideInInspector]public Transform leftPupil;
	[HideInInspector]public Transform rightPupil;
	Vector3[] DefaultEyePupilsLocPos = new Vector3[2];
	Vector3[] TargetEyePupilsLocPos = new Vector3[2];

    AnimationParameters currentAnimation;
	Vector3 target;
	
	/// <summary>
	/// Passes the world x scale to every animation entry; y and z scale are ignored.
	/// </summary>
	public void ScaleFactor()
	{
		float factor = transform.lossyScale.x;
		
		for(int i=0;i<animations.Length;i++)
		{
			animations[i].SetFactor(factor);
		}
	}

	void Start(){
		AnimationParameters.Set(Rndr_EyeLeft.material,Rndr_EyeRight.material,Rndr_Nose.material,Rndr_Mouth.material);
		defaultPos = toLookUp.localPosition;
		// If any name in this chain is missing, FindChild returns null and the next call throws.
		leftPupil = toLookUp.FindChild("Eye").FindChild("Eye_Left_Front").FindChild("LeftEyeBack").FindChild("EyePupil_Left");
		rightPupil = toLookUp.FindChild("Eye").FindChild("Eye_Right_Front").FindChild("RightEyeBack").FindChild("EyePupil_Right");
		DefaultEyePupilsLocPos[0] = leftPupil.localPosition;
		DefaultEyePupilsLocPos[1] = rightPupil.localPosition;
        // Needs at least one entry; this first one plays until SetAnimation first fires, 0.6 to 2
        // seconds later.
        currentAnimation = animations[0];
        Invoke("SetAnimation", Random.Range(0.6f, 2f));
	}

    void SetAnimation()
    {
        // The integer Range excludes its upper bound, so any index can be picked, including the
        // current one again.
        currentAnimation = animations[Random.Range(0, animations.Length)];
        if (PlayAreaSoundManager.Instance) {
            AudioSource.PlayClipAtPoint(PlayAreaSoundManager.Instance.expressionSound.Get(currentAnimation.soundToPlay), Vector3.zero);
        }
        Invoke("SetAnimation", Random.Range(2f, 4f));
    }
    
	void Update ()
	{
		currentAnimation.Animate();
		if(InputX.GetMouseButton(0)){
			Vector2 mPos = InputX.mousePosition;
			// Normalizing keeps only the direction. On a 1920x1080 screen, a pointer at (1060,540)
			// gives (100,0), then (1,0), so the face moves maxMove along x. A pointer exactly at
			// the centre gives zero, and the face stays at rest.
			Vector2 dir = new Vector2(mPos.x - Screen.width*.5f, mPos.y - Screen.height*.5f);
			dir = dir.normalized;
			target = defaultPos + new Vector3(dir.x, dir.y, 0) * maxMove;
			for(int i=0;i<2;i++){
				TargetEyePupilsLocPos[i] = DefaultEyePupilsLocPos[i] + new Vector3(dir.x, dir.y, 0) * maxMoveEyePupils;
			}
		}else{
			target = defaultPos;
			for(int i=0;i<2;i++){
				TargetEyePupilsLocPos[i] = DefaultEyePupilsLocPos[i];
			}
		}
		// The blend factor deltaTime*10 eases about a tenth of the way per frame at 100 fps. Above
		// 0.1 s per frame the factor is clamped to 1, and the face snaps.
		toLookUp.localPosition = Vector3.Lerp(toLookUp.localPosition, target, Time.deltaTime*10);
		leftPupil.localPosition = Vector3.Lerp(leftPupil.localPosition, TargetEyePupilsLocPos[0], Time.deltaTime*10);
		rightPupil.localPosition = Vector3.Lerp(rightPupil.localPosition, TargetEyePupilsLocPos[1], Time.deltaTime*10);
	}
}
