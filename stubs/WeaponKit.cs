// Stand-in for the third-party weapon kit: the gun fires its bullet prefab and toggles the sight.
using UnityEngine;

public class AS_BulletHiter
{
    public static float health;
}

public class Gun
{
    public static bool hasShot;
}

public class GunHanddle : MonoBehaviour
{
    public GameObject bullet;
    public bool zoomed;

    public void Shoot()
    {
        Instantiate(bullet, transform.position, transform.rotation);
        Gun.hasShot = true;
    }

    public void Zoom() => zoomed = !zoomed;
}
