/*
 * Any click on this control plays the click sound, hides the HUD, shows the pause panel and
 * freezes game time by setting timeScale to 0.
 */
using UnityEngine;

public class PauseButtonEvents : MonoBehaviour {

	public dfPanel pausePanel,HUDPanel;
	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		GameObject.Find("SoundManager").GetComponent<AudioSource>().Play();
		HUDPanel.IsVisible=false;
		pausePanel.IsVisible=true;
		Time.timeScale = 0;

		

	}
}
