/*
 * Handles the quit-confirmation panel. Yes closes the app, Rate Us opens the store page, and No
 * shows an interstitial and returns to the menu panel.
 */
using UnityEngine;

public class QuitPanelEvents : MonoBehaviour {

	public dfPanel MenuPanel,QuitPanel;
	void Start () 
	{
		
	}
	public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
	{
		GameObject.Find("SoundManager").GetComponent<AudioSource>().Play();

		if(control.name== "YesButton")
			{
				Application.Quit();
			}
			
			if(control.name=="NoButton")
			{
                // An interstitial shows first, then the next one is requested before the menu
                // panel is restored.
                AdmobAd.Instance().ShowInterstitialAd();
                AdmobAd.Instance().LoadInterstitialAd(true);
				MenuPanel.IsVisible=true;
				QuitPanel.IsVisible=false;
			}
			if (control.name == "RateUsButton")
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sniper.warzone.ninja.killer");
			}
	}
}
