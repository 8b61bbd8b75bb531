/*
 * Main-menu controller that starts Unity Ads where the platform supports it and routes button
 * clicks by control name. Clicks switch which dfPanel is visible, open store pages, quit the app
 * or load scene index 1. Each name is tested in its own if, and the names are distinct strings, so
 * one click runs at most one branch.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class MenuButtons : MonoBehaviour
{
	public dfPanel MainMenuPanel,SelectMissionPanel,SettingsPanel,ExitPanel;
    private void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }
    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        // The click sound plays for every control, before its name is checked.
        GameObject.Find("SoundManager").GetComponent<AudioSource>().Play();
        if (control.name == "PlayButton")
        {
            SelectMissionPanel.IsVisible = true;
            MainMenuPanel.IsVisible=false;

        }
        if (control.name == "SettingsButton")
        {
            MainMenuPanel.IsVisible = false;
            SettingsPanel.IsVisible=true;

        }
        if (control.name == "MoreGamesButton")
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
         
        }
        if (control.name == "ExitButton")
        {

            MainMenuPanel.IsVisible = false;
            ExitPanel.IsVisible = true;
        }
        if(control.name=="YesButton")
        {
            Application.Quit();
        }
        
        if(control.name=="NoButton")
        {
            // Declining to quit shows the current interstitial, requests the next one, and then
            // returns to the main menu.
            AdmobAd.Instance().ShowInterstitialAd();
        AdmobAd.Instance().LoadInterstitialAd(true);
            MainMenuPanel.IsVisible = true;
            ExitPanel.IsVisible = false;
        }
        
        if (control.name == "RateUsButton")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sniper.warzone.assault.killer");
        }
		if (control.name == "ButtonPlay")
		{
            // Loads by build index, so this depends on the order of scenes in the build settings.
            Application.LoadLevel(1);
		}
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.Delete))
        {
            // This runs on every frame the Delete key is held and wipes all saved PlayerPrefs
            // data.
            PlayerPrefs.DeleteAll();
            Debug.Log("Deleted");
        }
    }
}
