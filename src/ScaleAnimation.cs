/*
 * One shared instance that, when PingPongScale is called, swings a transform between 1 and 1 +
 * maxFactor times a base scale. After delay seconds it restores the base scale and disables
 * itself.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {

    public static ScaleAnimation Instance;
    public void PingPongScale(Transform obj, Vector3 original, float maxFactor, float delay)
    {
        _Object = obj;
        _Original = original;
        _MaxFactor = maxFactor;
        _Delay = delay;
        enabled = true;
        timeStarted = Time.time;

        Invoke("DisableSelf", delay);
    }

    Vector3 _Original;
    float _MaxFactor, _Delay;
    Transform _Object;
    float timeStarted;

    void DisableSelf()
    {
        enabled = false;
        _Object.localScale = _Original;
    }

	// Use this for initialization
	void Start () {
        enabled = false;
        // Instance is set only when Start runs.
        Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
        // PingPong rises at one unit per second and falls back. Example: with maxFactor 0.5 the
        // scale goes from 1× to 1.5× over 0.5 s, then back to 1×.
        float scale = Mathf.PingPong(Time.time - timeStarted , _MaxFactor) + 1;
        _Object.localScale = scale * _Original;
	}
}
