/*
 * Keeps the level paused from its first frame until the briefing's Play2Button is clicked, which
 * sets time back to normal and swaps the briefing panel for the HUD.
 */
using UnityEngine;

public class LevelPlayEvents : MonoBehaviour {
    public dfPanel briefPanel;
    public dfPanel HUDPanel;
	// Use this for initialization
	void Start () {
        Time.timeScale = 0f;
	}

    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        GameObject.Find("SoundManager").GetComponent<AudioSource>().Play();
        if (control.name == "Play2Button")
        {
            Debug.Log("Mission number after play 2 button : " + MISSITIONMANAGER.missionnumber);
            Time.timeScale = 1f;
            briefPanel.IsVisible = false;
            HUDPanel.IsVisible = true;

        }
    }
}
