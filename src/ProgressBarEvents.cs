/*
 * Copies the bar's value into the volume of every AudioSource found in the scene whenever the bar
 * changes.
 */
using UnityEngine;

public class ProgressBarEvents : MonoBehaviour {
	
	public void OnValueChanged(dfControl control, float value)
	{
		AudioSource[] audios=GameObject.FindObjectsOfType<AudioSource>();
		foreach(AudioSource sound in audios)
		{
			sound.GetComponent<AudioSource>().volume=control.GetComponent<dfProgressBar>().Value;
		}
	}
}
