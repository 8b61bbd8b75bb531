using UnityEngine;

public class EscapeHandler : MonoBehaviour {

    public dfPanel MainMenuPanel;
    public dfPanel SelectMissionPanel;
    public dfPanel BriefPanel;
    public dfPanel SettingsPanel;
    public dfPanel ExitPanel;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// GetKey is true every physics step while the key is held, so one long press can step through
	/// more than one panel.
	/// </summary>
	void FixedUpdate () {
        if (Input.GetKey(KeyCode.Escape))
        {
            // Only the first visible panel in this order is handled; the exit panel is reached
            // from the main menu.
            if (MainMenuPanel.IsVisible)
            {
                MainMenuPanel.IsVisible = false;
                ExitPanel.IsVisible = true;
            }
            else if (SettingsPanel.IsVisible)
            {
                SettingsPanel.IsVisible = false;
                MainMenuPanel.IsVisible = true;
            }
            else if (SelectMissionPanel.IsVisible)
            {
                Debug.Log("Select Mission WAS visible");
                SelectMissionPanel.IsVisible = false;
                MainMenuPanel.IsVisible = true;
            }
            else if (ExitPanel.IsVisible)
            {
                ExitPanel.IsVisible = false;
                MainMenuPanel.IsVisible = true;
            }
        }
	}
}
