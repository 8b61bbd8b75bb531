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
	/// GetKeyDown is true only on the frame the key goes down, so one press steps back one panel.
	/// </summary>
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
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
