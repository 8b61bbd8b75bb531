using UnityEngine;

public class Gamemanager : MonoBehaviour {
	
	public dfProgressBar healthBar;
	public static bool guienabled=true;

	public static bool guienable1=true;

    public dfTextureSprite heartSprite;
	// Use this for initialization
	void Start () {
		// Health starts at 100 each time this object starts.
		AS_BulletHiter.health=100.0f;
	}
	
	// Update is called once per frame
	void Update () {
        // The bar copies the health value every frame.
        healthBar.Value = AS_BulletHiter.health;
        Debug.Log(healthBar.Value);

    }

}
