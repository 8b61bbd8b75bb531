/*
 * Drives the failed-mission panel's buttons. Every click plays the SoundManager's audio and sets
 * the health bar back to 100. The menu button then loads the main menu, and the restart button
 * clears the static mission state and reloads the current scene. Both buttons show a Unity Ads ad
 * when one is ready, and otherwise an AdMob interstitial.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FailedPanelEvents : MonoBehaviour {
    public dfProgressBar health;
	// Use this for initialization
	void Start () {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_GAME_ID", false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
	}

    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        GameObject.Find("SoundManager").GetComponent<AudioSource>().Play();
        health.Value = 100f;
        if (control.name == "Menu1Button")
        {
            Application.LoadLevel("MainMenu");
            if (Advertisement.IsReady(null))
            {
                Advertisement.Show(null);
            }
            else
            {
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
            }
        }
        if (control.name == "RestartButton")
        {
            if (Advertisement.IsReady(null))
            {
                Advertisement.Show(null);
            }
            else
            {
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
            }
            // Static fields outlive a scene load, so the pass flags and the kill and shot counters
            // are cleared here before the same level is reloaded.
            Gamemanager.guienable1 = true;
            MissionsManager.missionPassed = false;
            MISSITIONMANAGER.hasPassed = false;
            MISSITIONMANAGER.booli = false;
            MISSITIONMANAGER.enemykilled = 0;
            MISSITIONMANAGER.bulletfired = 0;
            Time.timeScale = 1f;
            Debug.Log("Failed ka restart k baad mission number" + MISSITIONMANAGER.missionnumber);
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
