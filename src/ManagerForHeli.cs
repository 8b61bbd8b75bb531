/*
 * Copies the shared static health value into a progress bar every frame, after resetting that
 * health to 100 when the scene starts.
 */
using UnityEngine;
public class ManagerForHeli : MonoBehaviour
{
    
    void Start ()
    {
       AS_BulletHiter.health = 100f;
    }
    public dfProgressBar hBar;
    public static bool guienabled = true;
    public static bool guienable1 = true;
    void Update ()
    {  
        hBar.Value = AS_BulletHiter.health;
        Debug.Log("Heli health :    " + hBar.Value);
    }
}
