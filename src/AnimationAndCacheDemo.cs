/*
 * Demonstrates the Animation2D helpers. Awake calls Animation2D.CacheAnimation2D so it runs before
 * any Start. Start corrects two curves and animates two transforms toward (0, 10, 0), then stops
 * the first transform's animations. The two properties look up a named scene object or a component
 * on first access and reuse the stored reference after that.
 */
using UnityEngine;
using PRIDALIN;

public class AnimationAndCacheDemo : MonoBehaviour {
	
	public Transform objectToAnimate1;
	public Transform objectToAnimate2;
	
	public PRIDALINAnimationCurve pridalinCurve;
	public AnimationCurve singleCurve;

	// Use this for initialization
	void Awake(){
		Animation2D.CacheAnimation2D(1);
	}
	void Start () {
		pridalinCurve.CorrectBrivaZoCurve ();
		Animation2D.DoAnimate(objectToAnimate1, new Vector3(0, 10, 0), Animation2D.AnimationMode.Default, false, 1, pridalinCurve,2,Vector3.one);
		
		PRIDALINAnimationCurve copy = new PRIDALINAnimationCurve(singleCurve);
		copy.CorrectBrivaZoCurve();
		
		Animation2D.DoAnimate(objectToAnimate2, new Vector3(0, 10, 0), Animation2D.AnimationMode.Default, false, 1, copy,2,Vector3.one);

        // Runs in the same Start call, right after objectToAnimate1 was handed to DoAnimate.
        Animation2D.StopAndRemoveAllAnimations(objectToAnimate1);
	}

    GameObject _someGameObject;

	    public GameObject someGameObject
	    {
		         get
		        {
			              // Unity's overloaded == treats a destroyed object as null, so a
			              // destroyed cached object triggers a fresh Find. If Find returns null,
			              // the search repeats on every get.
			              if(_someGameObject == null)
				              _someGameObject = GameObject.Find("SomeUniqueName");
			
			         return _someGameObject;
		        }
		
		         set
		         {
			             _someGameObject = value;
		         }
	    }

	AnimationAndCacheDemo _someScript;
	public AnimationAndCacheDemo someScript
    {
		get
		{
			if(_someScript == null)
				_someScript = GetComponent<AnimationAndCacheDemo>();
			
			return _someScript;
		}
	}
}
