using UnityEngine;

public class MissionsManager : MonoBehaviour {
	
	public dfPanel mainMenuPanel, selectMissionPanel, briefPanel;
	/// <summary>
	/// Static, so it keeps its value across scene reloads; the passed and pause panels set it
	/// before reloading.
	/// </summary>
	public static bool missionPassed=false;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
