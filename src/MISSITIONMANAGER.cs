/*
 * Holds static mission counters and flags that outlive every scene load.
 */
using UnityEngine;

public class MISSITIONMANAGER : MonoBehaviour {
	public static bool hasPassed, booli;
	public static int enemykilled, bulletfired, missionnumber;
}
