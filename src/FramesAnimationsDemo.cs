/*
 * Drives a FramesAnimation through its lifecycle on timers scheduled in Start: start at 2 s, pause
 * at 10 s, resume at 15 s and stop at 20 s. RunTimeFrameAlloc replaces the animation's texture
 * array with newTex.
 */
using UnityEngine;
using PRIDALIN;
using Random=UnityEngine.Random;

public class FramesAnimationsDemo : MonoBehaviour {
	
	public FramesAnimation frameAnim;
	private Texture2D[] newTex;

    void Start()
    {
		Invoke("StartAnimation", 2);
		Invoke("PauseAnimation", 10);
		Invoke("ResumeAnimation", 15);
		Invoke("StopAnimation", 20);
    }

    void StartAnimation()
    {
        frameAnim.StartAnimation();
    }

    void PauseAnimation()
    {
        frameAnim.PauseAnimation();
    }

    void ResumeAnimation()
    {
	    frameAnim.ResumeAnimation();
    }

    void StopAnimation()
    {
	    frameAnim.StopAnimation();
    }

    void Update () {
	    
    }

	public void RunTimeFrameAlloc()
	{
		frameAnim.textureArray = newTex;
	}
	
}
