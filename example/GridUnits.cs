// The grid battle's unit prefabs as a designer builds them from placeholder parts, registered under the
// paths MetaData loads them from (Database/<army>/<index>/Prefab/<index>), with the corpse that replaces
// a dead unit and the two projectiles the Projectiles pool spawns. They sit under an inactive holder
// kept across scenes, so only their clones run.
using LostPolygon.SwiftShadows;
using UnityEngine;

public static class GridUnits
{
    static GameObject holder;

    // Builds the prefabs once per world (again after Engine.Reset has emptied it).
    public static void Ensure()
    {
        if (holder) return;
        holder = new GameObject("GridUnitPrefabs");
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);
        GameObject corpse = Corpse();
        GameObject arrow = Bullet("Arrow", false), stone = Bullet("Stone", true);
        foreach (string army in new[] { "Orcs", "Knights", "Skeletons" })
        {
            // index 0 foot soldier, 1 ranged, 2 heavy (the skeletons' is a catapult)
            Unit(army, 0, 20, 3, null, corpse);
            Unit(army, 1, 12, 3, arrow, corpse);
            Unit(army, 2, 35, 2.5f, army == "Skeletons" ? stone : null, corpse);
        }
    }

    static void Unit(string army, int index, float damage, float speed, GameObject bullet, GameObject corpse)
    {
        GameObject unit = SceneBuilder.Make(army + index, holder.transform, typeof(Animator), typeof(NavMeshAgent),
            typeof(NavMeshObstacle), typeof(AIMovement));
        BoxCollider box = unit.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        SceneBuilder.Make<SkinnedMeshRenderer>("Body", unit.transform);
        SceneBuilder.Make<SwiftShadow>("Shadow", unit.transform);
        // in front of the body, so a shot clears its own shooter
        GameObject origin = SceneBuilder.Make("WeaponOrigin", unit.transform, typeof(AudioSource));
        origin.transform.localPosition = new Vector3(0, 1.2f, 0.9f);

        AIWeapon weapon = unit.AddComponent<AIWeapon>();
        weapon.WeaponDamage = damage;
        weapon.AttackDelay = 0.3f;
        weapon.WeaponOrigin = origin.transform;
        AIBehaviour ai = unit.AddComponent<AIBehaviour>();
        ai.MoveSpeed = speed;
        ai.MinAttackDelay = 0.5f;
        ai.MaxAttackDelay = 1.5f;
        ai.DeadReplacement = corpse;
        ai.IdleState = "Idle";
        ai.ChaseState = "Run";
        ai.AttackState = new[] { "Attack1", "Attack2" };
        ai.GetHitState = "Hit";
        ai.DeathState = new[] { "Death1", "Death2" };
        if (bullet == null)
        {
            origin.AddComponent<MeleeWeapon>().MeleeFire = new AudioClip { name = "Swing" };
            weapon.SphereRadius = 1.5f;
            ai.AttackRange = 4;             // squared: 2 units
        }
        else
        {
            origin.AddComponent<ProjectileWeapon>();
            weapon.Weapon = AIWeapon.Weapons.PROJECTILE;
            weapon.BulletPrefab = bullet;
            weapon.Force = 30;
            weapon.OriginOffset = 0.15f;    // lifts the aim enough for the drop over 5 to 15 units
            ai.AttackRange = 225;           // squared: 15 units
        }
        Resources.Register("Database/" + army + "/" + index + "/Prefab/" + index, unit);
    }

    static GameObject Corpse()
    {
        GameObject corpse = SceneBuilder.Make("Corpse", holder.transform, typeof(Animator), typeof(AIDeath));
        SceneBuilder.Make<SkinnedMeshRenderer>("Body", corpse.transform);
        return corpse;
    }

    // A solid body that lands on the ground; the arrow also has a wider trigger that hits units.
    static GameObject Bullet(string name, bool explosive)
    {
        GameObject bullet = SceneBuilder.Make(name, holder.transform, typeof(Rigidbody), typeof(AudioSource));
        bullet.AddComponent<SphereCollider>().radius = 0.1f;
        ProjectileBullet pb = bullet.AddComponent<ProjectileBullet>();
        pb.FireSound = new AudioClip { name = "Shot" };
        pb.DestroyTime = 0.1f;
        pb.isExplosive = explosive;
        pb.ExplosionRadius = 3;
        pb.ExplosionSound = new AudioClip { name = "Blast" };
        if (!explosive)
        {
            SphereCollider hit = SceneBuilder.Make<SphereCollider>("HitZone", bullet.transform);
            hit.isTrigger = true;
            hit.radius = 0.5f;
        }
        return bullet;
    }
}
