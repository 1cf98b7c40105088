/*
 * Plays a given clip on this GameObject's AudioSource, raising its pitch over the first three
 * calls.
 */
using UnityEngine;

public class SoundSplashManager : MonoBehaviour 
{
	private int soundsPlayed;

	public void PlaySound(AudioClip myClip)
	{
		if (soundsPlayed == 0) 
		{
			GetComponent<AudioSource>().pitch = 0.25f;
		}
		if (soundsPlayed == 1) 
		{
			GetComponent<AudioSource>().pitch = 0.35f;
		}
		if (soundsPlayed == 2) 
		{
			GetComponent<AudioSource>().pitch = 0.4f;
		}
		// From the fourth call on, no branch matches, so the pitch stays at 0.4.
		soundsPlayed++;
		
		GetComponent<AudioSource>().clip = myClip;
		GetComponent<AudioSource>().Play();
	}
}
