/*
 * Handles the pause panel: Menu, Resume, Restart and Play. Leaving for the menu and restarting
 * show an ad first. Resume undoes the pause by restoring timeScale and swapping the panels back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class PausePanelEvents : MonoBehaviour {
	public dfPanel pausePanel,HUDPanel;
    public dfProgressBar health;
    void Start ()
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
		GameObject.Find("SoundManager").GetComponent<AudioSource>().Play();
        // Every click on this panel refills the bar to 100, including Resume.
        health.Value = 100f;
		
		if(control.name=="MenuButton")
		{
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
            }
			Application.LoadLevel("MainMenu");
		}
		if(control.name=="ResumeButton")
		{
			// This must undo the timeScale of 0 set when pausing, or the game stays frozen.
			Time.timeScale =1f;
			pausePanel.IsVisible=false;
			HUDPanel.IsVisible=true;
		}
		if(control.name=="RestartButton")
		{
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
            }
			// Unlike the restart on the passed panel, this restart clears missionPassed and
			// hasPassed before reloading.
			Gamemanager.guienable1=true;
			MISSITIONMANAGER.hasPassed = false;
			MissionsManager.missionPassed = false;
			MISSITIONMANAGER.enemykilled = MISSITIONMANAGER.bulletfired = 0;
			Time.timeScale =1f;
			Application.LoadLevel(Application.loadedLevel);
		}
		if (control.name == "ButtonPlay")
		{
			Debug.Log("PlayButton pressed");
			// This loads a scene by name, so a scene named Scene1 must be in the build.
			Application.LoadLevel("Scene1");
		}
	}	
}
