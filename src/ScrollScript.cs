/*
 * Sets the attached coverflow to its first item when the scene starts.
 */
using UnityEngine;

public class ScrollScript : MonoBehaviour {
	public dfButton plyButton;
	void Start () {
		GetComponent<dfCoverflow>().selectedIndex = 0;
	}
	
	void Update () {

	}
}
