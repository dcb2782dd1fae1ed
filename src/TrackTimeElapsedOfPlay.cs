/*
 * Survives scene loads and times play from the scene it started in. When any other scene loads, it
 * stops the timer, sends it to analytics and destroys itself two seconds later. Reloading the same
 * scene index does nothing.
 */
using UnityEngine;

public class TrackTimeElapsedOfPlay : MonoBehaviour {
	
	int levelIndex;
	bool canTrackLevel;
	GAUserTimer timer;
	void Start () {
		DontDestroyOnLoad(gameObject);
		levelIndex = Application.loadedLevel;
		timer = new GAUserTimer("PlayArea","PlayingTime","time");
				timer.Start();
		
		
		
		canTrackLevel = true;
	}

	void OnLevelWasLoaded (int index)
	{
		if(canTrackLevel && index != levelIndex)
		{
			timer.Stop();
			GoogleAnalytics.instance.Add(timer);
			
			
			Destroy(gameObject,2);
		}
	}
}
