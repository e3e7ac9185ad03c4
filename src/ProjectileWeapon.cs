using UnityEngine;

/// <summary>
/// Holds no behaviour; it only marks an object as a projectile weapon.
/// </summary>
public class ProjectileWeapon : MonoBehaviour {
}
