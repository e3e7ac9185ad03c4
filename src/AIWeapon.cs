using UnityEngine;

/// <summary>
/// Copies shared settings onto the child weapon matching the selected type and forwards fire calls
/// to it.
/// </summary>
public class AIWeapon: MonoBehaviour
{
    public enum Weapons
    {
        MELEE,
        PROJECTILE
    }

    public Weapons Weapon;

    #region generic weapon properties

    [Header("Weapon Properties")]
    public float WeaponDamage = 5f;

    public float AttackDelay = 1;

    public Transform WeaponOrigin;

    public string TargetMask;

    #endregion generic weapon properties

    #region melee properties

    [Header("Melee Properties")]
    public float SphereRadius = 1;
    public float Force = 10;

    #endregion melee properties

    #region projectile properties

    [Header("Projectile Properties")]
    public GameObject BulletPrefab;
    public float OriginOffset;

    #endregion projectile properties

    #region private variables

    private MeleeWeapon meleeWeapon;
    private ProjectileWeapon projectileWeapon;
    private AIBehaviour AI;

    #endregion private variables

    /// <summary>
    /// InitializeWeapon sets all the properties that the selected 
    /// weapon type will use
    /// </summary>
    public void InitializeWeapon()
    {
        AI = GetComponent<AIBehaviour>();

        switch (Weapon)
        {
            case Weapons.MELEE:

                meleeWeapon = GetComponentInChildren<MeleeWeapon>();

                meleeWeapon.WeaponDamage = WeaponDamage;
                meleeWeapon.SphereRadius = SphereRadius;
                meleeWeapon.CollisionMask = TargetMask;
                // Converts the layer number into a single-bit mask, so layer 9 gives 512.
                // TargetMask must name an existing layer.
                meleeWeapon.LayerIndex = 1 << LayerMask.NameToLayer(TargetMask);
                meleeWeapon.WeaponOrigin = WeaponOrigin;

                break;

            case Weapons.PROJECTILE:

                projectileWeapon = GetComponentInChildren<ProjectileWeapon>();

                projectileWeapon.WeaponDamage = WeaponDamage;
                projectileWeapon.CollisionMask = TargetMask;
                projectileWeapon.LayerIndex = 1 << LayerMask.NameToLayer(TargetMask);
                projectileWeapon.WeaponOrigin = WeaponOrigin;
                projectileWeapon.bulletPrefab = BulletPrefab;
                projectileWeapon.BulletForce = Force;

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sends the call to fire the weapon depending on its selected type
    /// Melee will launch a code to send a ray or sphere and damage it's target
    /// if it hits one
    /// Projectiles will send a projectile forwards after a specific attack delay
    /// </summary>
    public void FireWeapon(float AttackAnimTime)
    {
        switch (Weapon)
        {
            case Weapons.MELEE:

                // The strike is resolved AttackDelay seconds after this call.
                meleeWeapon.WeaponAttack(AttackDelay); 
                break;
            
            case Weapons.PROJECTILE:

                projectileWeapon.WeaponAttack(AttackDelay);
                // Needs AI.Target to be set; StartAttack fires only while it is.
                TargetOffset();

                break;
        }
    }

    /// <summary>
    /// This function points the attachment of the AI when it is shooting a 
    /// projectile towards the target at a larger scale than the object itself.
    /// </summary>
    private void TargetOffset()
    {
        Vector3 direction = AI.Target.position - WeaponOrigin.position;
        // Lifts the aim by OriginOffset times DistanceToTarget over 15. DistanceToTarget is
        // squared, so 6 units apart (36) with OriginOffset 1 raises it by 2.4.
        Quaternion rotation = Quaternion.LookRotation(direction + new Vector3(0, OriginOffset * (AI.DistanceToTarget / 15), 0));
        // Below 250 fps the t value exceeds 1 and Slerp clamps it, so the origin snaps to the new
        // aim.
        WeaponOrigin.rotation = Quaternion.Slerp(WeaponOrigin.rotation, rotation, Time.deltaTime * 250);

    }
}
