/*
 * Handles the mission-passed panel. Menu, Restart and Next each show a Unity Ads video when one is
 * ready and otherwise show an interstitial through AdmobAd. Each then resets shared static mission
 * state and loads a scene. Start initializes Unity Ads only where the platform supports it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class PassedPanelEvents : MonoBehaviour {
	public static bool gameOver;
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
	    // This runs before the name checks, so clicking any control on this panel refills the bar
	    // to 100.
	    health.Value = 100;
		if (control.name == "MenuButton") 
		{
            // The interstitial fallback also requests the next ad, so one should be loaded for a
            // later click.
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
            }
			MISSITIONMANAGER.hasPassed=false;
			Application.LoadLevel("MainMenu");
		}
		if (control.name == "RestartButton") 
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
			Debug.Log("Mission Passed and mission number = "+MISSITIONMANAGER.missionnumber);
			Debug.Log("Restart button pressed and missionnumber = "+MISSITIONMANAGER.missionnumber);
			Gun.hasShot = false;
			
			Gamemanager.guienable1=true;
			MissionsManager.missionPassed = true;
			// This chained assignment sets both the kill and bullet counters to zero.
			MISSITIONMANAGER.enemykilled = MISSITIONMANAGER.bulletfired = 0;
			// Time.timeScale is global and survives scene loads, so it is reset to 1 before
			// reloading.
			Time.timeScale =1f;
			Debug.Log("MissionNumber after restart : "+MISSITIONMANAGER.missionnumber);
			Application.LoadLevel(Application.loadedLevel);
		}
		if(control.name == "NextButton")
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
			MISSITIONMANAGER.hasPassed=false;
			// The number is increased before the check below. Pressing Next on mission 9 makes it
			// 10, and the scene is then not reloaded.
			MISSITIONMANAGER.missionnumber++;
			Gun.hasShot = false;
				
			Gamemanager.guienable1=true;
			MissionsManager.missionPassed = true;
			MISSITIONMANAGER.enemykilled = MISSITIONMANAGER.bulletfired = 0;
			// Only missions up to 9 reload the current scene, with time restored to normal.
			if(MISSITIONMANAGER.missionnumber<=9)
			{
				Time.timeScale =1f;	
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
	void Update () 
	{
		
	}
}
