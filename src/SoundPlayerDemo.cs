/*
 * Plays the same clip once as a 2D sound and once as a 3D sound at (2, 4, 5) when the scene
 * starts.
 */
using UnityEngine;
using PRIDALIN;

public class SoundPlayerDemo : MonoBehaviour {
	
	public AudioClip sampleSound;

	// Use this for initialization
	void Start () {
	
		SoundPlayer.Play2DSound(sampleSound, 1);
        SoundPlayer.Play3DSound(sampleSound, new Vector3(2, 4, 5),1);
	}
}
