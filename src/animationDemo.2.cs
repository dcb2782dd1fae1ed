/*
 * Starts one move-and-scale animation of quad toward target, sets the TimeX scales, stores and
 * reads back a saved value, then disables InputX.
 */
using UnityEngine;
using PRIDALIN;


public class animationDemo : MonoBehaviour {

    public PRIDALINAnimationCurve animationCurve;
	public Transform quad, target;

	void Awake(){

		Animation2D.CacheAnimation2D (10);	//	10 Max Allow
		PlayerPrefsX.Init();
	}

	// Use this for initialization
	void Start () {

        var targetPos = target.position;

        animationCurve.CorrectThePRIDALINCurve();

        quad.DoAnimate(targetPos, Animation2D.AnimationMode.MoveAndScale, true, 0.5f, animationCurve, 1f, Vector3.one);

		TimeX.timeScale[0] = 0.5f;
		TimeX.timeScale[1] = 2f;

		PlayerPrefsX.SetInt("Health", 10);PlayerPrefs.Save();

        int val;

        // Prints only when GetInt returns true.
        if (PlayerPrefsX.GetInt("Health", out val))
        {
            print(val);
        }

		InputX.enabled = false;

		if (InputX.GetMouseButton(0)){

		}
	}
	
	// Update is called once per frame

	void Update () {
		
		// With timeScale[0] at 0.5, the object moves forward 5 units per second.
		transform.Translate (Vector3.forward * Time.deltaTime * 10 * TimeX.timeScale[0]);

	}

}
