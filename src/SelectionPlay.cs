/*
 * Plays the click sound on every click; the control named Playbutton also loads scene index 2.
 */
using UnityEngine;

public class SelectionPlay : MonoBehaviour {
public dfCoverflow scroll;
	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		GameObject.Find("SoundManager").GetComponent<AudioSource>().Play();
		if (control.name == "Playbutton") 
		{
			Application.LoadLevel(2);
		}
	}
}
