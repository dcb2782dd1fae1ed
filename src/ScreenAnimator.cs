/*
 * Animates the switch between the character view and the change-cloth screen by sliding BGGroup
 * and three button groups. Opening moves each element out to an offset and animates it back to
 * where it stood. Hiding animates each element from where it stands out to that same offset, then
 * snaps them all back once the screen is off. Both transitions disable PRIDALIN.InputX for their length
 * and re-enable it through EnableInput, switching screens through ShowObjectAfterSeconds. Open
 * reads the current positions as its targets, so it relies on Hide having restored them.
 */
using UnityEngine;
using System.Collections;

public class ScreenAnimator : MonoBehaviour {
	
	public GameObject CharacterViewScreen;	
	public GameObject ChangeClothScreen;	
	public Transform BGGroup;
	public Transform[] LowerBtns = new Transform[3];
	public Transform[] UpperBtnsRight = new Transform[4];
	public Transform[] UpperBtnsLeft = new Transform[1];
	
	public PRIDALIN.PRIDALINAnimationCurve curve;

	/// <summary>
	/// Assigned in Start, so it is still null during other objects' Awake.
	/// </summary>
	public static ScreenAnimator instance;


	public void InitAnimation_ChangeClothScreen_Open()
	{
		PRIDALIN.InputX.enabled = false;
		ChangeClothScreen.SetActive(true);
		
		Vector3 originalPosition = BGGroup.localPosition;
		BGGroup.localPosition = originalPosition - Vector3.right * 20;
		// BGGroup starts 20 units to the left and slides back after a 0.7 s delay over 1 s.
		PRIDALIN.Animation2D.DoAnimate(BGGroup,originalPosition,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,0.7f,curve,1,Vector3.one);
		
		// Lower buttons start 10 units below and rise with staggered delays, for example 1.5, 1.7
		// and 1.9 s for three buttons. The four right upper buttons drop from 10 units above at
		// 1.7, 1.8, 1.9 and 2.0 s, taking 2 s each.
		for(int i =0 ; i<LowerBtns.Length ; i++)
		{
			originalPosition = LowerBtns[i].localPosition;
		LowerBtns[i].localPosition = originalPosition - Vector3.up * 10;
		PRIDALIN.Animation2D.DoAnimate(LowerBtns[i],originalPosition,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,1.5f + i*0.2f,curve,1,Vector3.one);
		}
		
		for(int i =0 ; i<UpperBtnsRight.Length ; i++)
		{
			originalPosition = UpperBtnsRight[i].localPosition;
			UpperBtnsRight[i].localPosition = originalPosition + Vector3.up * 10;
			PRIDALIN.Animation2D.DoAnimate(UpperBtnsRight[i],originalPosition,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,1.7f + i*0.1f,curve,2,Vector3.one);
		}
		
		for(int i =0 ; i<UpperBtnsLeft.Length ; i++)
		{
			originalPosition = UpperBtnsLeft[i].localPosition;
			UpperBtnsLeft[i].localPosition = originalPosition - Vector3.right * 10;
			PRIDALIN.Animation2D.DoAnimate(UpperBtnsLeft[i],originalPosition,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,1.7f + i*0.1f,curve,2,Vector3.one);
		}
		
		// CharacterViewScreen goes off at 3 s. Input returns at 4 s, when the last of four right
		// buttons (delay 2.0 s, duration 2 s) has finished.
		StartCoroutine(ShowObjectAfterSeconds(new ObjectCallBack(CharacterViewScreen,false,3)));
		StartCoroutine(EnableInput(4.0f));		
	}
	public void InitAnimation_ChangeClothScreen_Hide()
	{
		PRIDALIN.InputX.enabled = false;
		CharacterViewScreen.SetActive(true);
		
		Vector3 originalPosition = BGGroup.localPosition;
		BGGroup.localPosition = originalPosition;
		PRIDALIN.Animation2D.DoAnimate(BGGroup,originalPosition - Vector3.right * 20	,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,1,curve,1,Vector3.one);
		
		for(int i =0 ; i<LowerBtns.Length ; i++)
		{
			originalPosition = LowerBtns[i].localPosition;
			LowerBtns[i].localPosition = originalPosition;
			PRIDALIN.Animation2D.DoAnimate(LowerBtns[i],originalPosition - Vector3.up * 10,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,0.5f + i*0.2f,curve,1,Vector3.one);
		}
		
		for(int i =0 ; i<UpperBtnsRight.Length ; i++)
		{
			originalPosition = UpperBtnsRight[i].localPosition;
			UpperBtnsRight[i].localPosition = originalPosition;
			PRIDALIN.Animation2D.DoAnimate(UpperBtnsRight[i],originalPosition + Vector3.up * 10,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,0.7f + i*0.1f,curve,2,Vector3.one);
		}
		
		for(int i =0 ; i<UpperBtnsLeft.Length ; i++)
		{
			originalPosition = UpperBtnsLeft[i].localPosition;
			UpperBtnsLeft[i].localPosition = originalPosition  ;
			PRIDALIN.Animation2D.DoAnimate(UpperBtnsLeft[i],originalPosition - Vector3.right * 10,PRIDALIN.Animation2D.AnimationMode.EaseIn ,false,0.7f + i*0.1f,curve,2,Vector3.one);
		}
		
		// ChangeClothScreen goes off at 3 s and positions are restored at 3.1 s while it is
		// hidden. Input returns at 3.2 s; the fourth right button starts at 1.0 s and runs 2 s, so
		// it ends by 3 s.
		StartCoroutine(ShowObjectAfterSeconds(new ObjectCallBack(ChangeClothScreen,false,3)));
		Invoke("Hide_ChangeClothesScreenPurely",3.1f);
		StartCoroutine(EnableInput(3.2f));
	}
	IEnumerator EnableInput(float delay)
	{
		yield return new WaitForSeconds(delay);
		PRIDALIN.InputX.enabled = true;
	}
	
	/// <summary>
	/// Reverses exactly the offsets the Hide animations moved to, so the next Open finds the
	/// resting positions. These offsets must stay equal to those used in both transition methods.
	/// </summary>
	void Hide_ChangeClothesScreenPurely()
	{
		BGGroup.localPosition += Vector3.right * 20;
		
		for(int i =0 ; i<LowerBtns.Length ; i++)
		{
			LowerBtns[i].localPosition += Vector3.up * 10;
		}
		
		for(int i =0 ; i<UpperBtnsRight.Length ; i++)
		{
			UpperBtnsRight[i].localPosition -= Vector3.up * 10;
		}
		
		for(int i =0 ; i<UpperBtnsLeft.Length ; i++)
		{
			UpperBtnsLeft[i].localPosition += Vector3.right * 10;
		}
	}
	
	IEnumerator ShowObjectAfterSeconds(ObjectCallBack par)
	{
		yield return new WaitForSeconds(par.delay);
		par.Obj.SetActive(par.toShow);
	}
	
	void Start () {
		instance = this;
		// The change-cloth screen stays inactive until InitAnimation_ChangeClothScreen_Open
		// activates it.
		ChangeClothScreen.SetActive(false);
	}
}

/// <summary>
/// Carries the object, the active state to give it and the delay in seconds, for
/// ShowObjectAfterSeconds.
/// </summary>
public struct ObjectCallBack
{
	public GameObject Obj;
	public bool toShow;
	public float delay;
	
	public ObjectCallBack (GameObject _o,bool _toshow,float _delay)
	{
		this.Obj = _o;
		this.toShow = _toshow;
		this.delay = _delay;
	}
}
