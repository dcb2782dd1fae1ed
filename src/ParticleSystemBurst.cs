/*
 * Plays the attached particle system and briefly enables an optional child renderer named Burst as
 * a flash.
 */
using UnityEngine;

public class ParticleSystemBurst : MonoBehaviour {
 
	private Renderer Burst;
    // Use this for initialization
    void Start () 
	{
        // If no child is named Burst, Burst stays null and the flash methods do nothing.
        Transform burst = transform.FindChild("Burst");
        if (burst)
            Burst = burst.renderer;
	}
    public void Play()
	{
		particleSystem.Play();
 
		// The flash turns on 0.06 s after the start and off at 0.2 s, so it is visible for about
		// 0.14 s.
		Invoke("ShowFlash", 0.06f);
 		Invoke("HideFlash", 0.2f);
	}
 
	private void ShowFlash()
	{
		if (Burst)
            Burst.enabled = true;
	}
 
	private void HideFlash()
	{
		if(Burst)
            Burst.enabled = false;
	}

    public void Stop()
    {
        particleSystem.Stop();
        if (Burst)
            Burst.enabled = false;
    }
}
