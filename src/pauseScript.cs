/*
 * Toggles pause on each pause() call, setting time scale to 0 and showing the image, or restoring
 * 1 and hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class pauseScript : MonoBehaviour {

	public bool paused;

	public Image pauseimage;

	void Start () {
		paused = false;
		pauseimage.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void pause()
	{
		paused = !paused;
		
		if (paused)
		{
			Time.timeScale = 0;
			pauseimage.gameObject.SetActive(true);
		}

		else if(!paused)
		{
			Time.timeScale=1;
			pauseimage.gameObject.SetActive(false);
		}
	}
}
