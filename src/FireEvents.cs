/*
 * Sends clicks from the Fire and Zoom controls, matched by name, to the linked GunHanddle's Shoot
 * and Zoom.
 */
using UnityEngine;

public class FireEvents : MonoBehaviour {

    public GunHanddle gunHandle;
    public void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        if (control.name == "Fire")
        {
            gunHandle.Shoot();
        }
        if (control.name == "Zoom")
        {
            gunHandle.Zoom();
        }
    }
}
