using UnityEngine;

/// <summary>
/// Fires a pooled ProjectileBullet from WeaponOrigin after the attack delay; AIWeapon sets its fields.
/// </summary>
public class ProjectileWeapon : MonoBehaviour {
    [HideInInspector]
    [Header("Weapon Properties")]
    public float WeaponDamage;

    [HideInInspector]
    public string CollisionMask;

    [HideInInspector]
    public int LayerIndex;

    [HideInInspector]
    public Transform WeaponOrigin;

    [HideInInspector]
    public GameObject bulletPrefab;

    [HideInInspector]
    public float BulletForce;

    private void FireWeapon()
    {
        // Spawned from the Projectiles pool, the one ProjectileBullet despawns into.
        Transform Bullet = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(bulletPrefab, WeaponOrigin.position, WeaponOrigin.rotation);
        ProjectileBullet TempBullet = Bullet.GetComponent<ProjectileBullet>();

        TempBullet.BulletDamage = WeaponDamage;
        TempBullet.CollisionMask = CollisionMask;
        // The bullet takes the target's layer number.
        TempBullet.LayerIndex = LayerMask.NameToLayer(CollisionMask);
        Bullet.GetComponent<Rigidbody>().AddForce(WeaponOrigin.forward * BulletForce, ForceMode.Impulse);
    }

    public void WeaponAttack(float attackDelay)
    {
        // Calls FireWeapon by name after attackDelay seconds, as MeleeWeapon does.
        Invoke("FireWeapon", attackDelay);
    }
}
