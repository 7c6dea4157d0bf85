// Small working replacement for the weapon asset's launcher: Shoot() launches its projectile from the launcher,
// and the shot is gone a second later.
using UnityEngine;

public class WeaponLauncher : MonoBehaviour
{
    public GameObject projectile;

    public void Shoot()
    {
        Destroy(Instantiate(projectile, transform.position, transform.rotation), 1f);
    }
}
