/*
 * Restores normal time on load, opens store pages, mutes or unmutes all audio, and reloads or
 * changes scenes with a click sound.
 */
using UnityEngine;

/// <summary>
/// Some ingame features, such as; music on/off, rate game
/// </summary>
public class RateSound : MonoBehaviour 
{
	public GameObject soundX;

	AudioSource sounder;	
	
	void Start () 
	{
		// Finish and pause screens set time to zero, so a freshly loaded scene would otherwise
		// stay frozen.
		Time.timeScale = 1;

		sounder = GetComponent<AudioSource>();

		// SetSound only sets volume to 0 or 1.
		soundX.SetActive(AudioListener.volume != 1);
	}	

	public void OpenStore(bool more)
	{
		if(more)
			Application.OpenURL("market://search?q=Elrerex");
		else
			Application.OpenURL("market://details?id=com.elrerex.ProParking");                       
	}

	public void SetSound()
	{
		if(AudioListener.volume == 1)
		{
			AudioListener.volume = 0;
			soundX.SetActive(true);
		}
		else
		{
			AudioListener.volume = 1;
			soundX.SetActive(false);
		}
	}

	public void LoadLevel(string s)
	{
		sounder.Play();
		Application.LoadLevel(s);
	}    

	public void RestartGame()
	{
		sounder.Play();
		Application.LoadLevel(Application.loadedLevel);
	}
}
