// The unit prefabs as a designer sets them up: one placeholder per kind of unit, with the components
// its NPCTypes state machine needs, kept under an inactive holder as prefab assets are. Assign gives
// each meta character the prefab of its kind and placeholder team materials and icons.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps one set of unit templates for the process. The set is built lazily on first use, held in
/// an inactive holder that survives scene loads, and looked up by kind name.
/// </summary>
public static class Units
{
    /// <summary>
    /// The holder also serves as the built flag: while it exists the prefabs are not rebuilt.
    /// </summary>
    static GameObject holder;
    static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// This template carries DestroyObject. MakePrefabs sets it, and the battle scene builder reads
    /// it.
    /// </summary>
    public static GameObject OffsetPoint;
    // the projectiles' own layer, which the project's collision matrix keeps from colliding with itself
    public const int ProjectileLayer = 12;

    // The prefab kind of a meta character: by its class, and for some classes by its army.
    public static string Kind(GameMetaData data)
    {
        // For example, Orcs Melee gives Bomber and Knights Special gives Warship. Any type not
        // listed falls through to Gryphon for Knights and Dragon for every other army.
        switch (data.CharacterType)
        {
            case CharacterTypes.Melee: return data.Army == ArmyType.Orcs ? "Bomber" : "Footman";
            case CharacterTypes.Ranged: return data.Army == ArmyType.Orcs ? "Shaman" : "Archer";
            case CharacterTypes.Cavalry: return "Rider";
            case CharacterTypes.Heavy: return "Giant";
            case CharacterTypes.Special: return data.Army == ArmyType.Knights ? "Warship" : "Catapult";
            default: return data.Army == ArmyType.Knights ? "Gryphon" : "Dragon";
        }
    }

    public static GameObject Prefab(string kind)
    {
        if (holder == null) MakePrefabs();
        // A kind that is not in the dictionary throws KeyNotFoundException.
        return prefabs[kind];
    }

    // Gives each meta character its prefab, team materials and icons (prefabs are made once per world).
    public static void Assign(List<GameMetaData> list)
    {
        if (holder == null) MakePrefabs();
        foreach (GameMetaData data in list)
        {
            // The prefab is always replaced, but materials and icons are filled only where they
            // are still null, so ones set elsewhere are kept.
            data.Prefab = prefabs[Kind(data)];
            if (data.TeamA == null) data.TeamA = new Material(data.CharacterName + " TeamA");
            if (data.TeamB == null) data.TeamB = new Material(data.CharacterName + " TeamB");
            if (data.IconA == null) data.IconA = new Sprite { name = data.CharacterName + " icon A" };
            if (data.IconB == null) data.IconB = new Sprite { name = data.CharacterName + " icon B" };
        }
    }

    static GameObject Template(string name, Transform parent, params System.Type[] components)
    {
        var go = new GameObject(name);
        // With no parent given, the object goes under the holder. Passing false keeps local
        // values, so the parent's transform does not shift the template.
        go.transform.SetParent(parent == null ? holder.transform : parent, false);
        foreach (System.Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Child(string name, Transform parent, Vector3 position, params System.Type[] components)
    {
        GameObject go = Template(name, parent, components);
        // The position is local to the parent.
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Bullet(string name, NPCProjectileBullet.MissleType type, bool explosive, bool collider = true)
    {
        GameObject b = Template(name, null, typeof(Rigidbody));
        // Every bullet goes on the projectile layer, so the ignore rule set in MakePrefabs covers
        // it.
        b.layer = ProjectileLayer;
        // The beam passes false here, so it gets no collider.
        if (collider) b.AddComponent<SphereCollider>().radius = 0.2f;
        // Only Trajectory missiles fall under gravity.
        b.GetComponent<Rigidbody>().useGravity = type == NPCProjectileBullet.MissleType.Trajectory;
        var p = b.AddComponent<NPCProjectileBullet>();
        p.missileType = type;
        p.speed = 20;
        p.acceleration = 5;
        p.seekPrecision = 6;
        p.isExplosive = explosive;
        p.ExplosionRadius = 3;
        p.DestroyTime = 0.1f;
        // Explosive bullets get an empty blast object as their effect; the others leave
        // ExplosionEffect unset.
        if (explosive) p.ExplosionEffect = Template(name + "Blast", null);
        return b;
    }

    static void MakePrefabs()
    {
        // The holder is inactive, so templates under it never run their Awake or Update. Because
        // it survives scene loads, Prefab and Assign reuse it from scene to scene.
        holder = new GameObject("Prefabs");
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);
        // Clearing drops any entries left from an earlier holder that has been destroyed.
        prefabs.Clear();
        Physics.IgnoreLayerCollision(ProjectileLayer, ProjectileLayer);
        // The template sits under the holder like every other template made here.
        OffsetPoint = Template("OffsetPoint", null, typeof(DestroyObject));

        GameObject arrow = Bullet("Arrow", NPCProjectileBullet.MissleType.Straight, false);
        GameObject bolt = Bullet("Bolt", NPCProjectileBullet.MissleType.Guided, false);
        GameObject bomb = Bullet("Bomb", NPCProjectileBullet.MissleType.Straight, true);
        GameObject boulder = Bullet("Boulder", NPCProjectileBullet.MissleType.Trajectory, true);
        GameObject beam = Bullet("Beam", NPCProjectileBullet.MissleType.Straight, false, false);
        // The beam bullet has no collider and draws its line with rayshoot and a LineRenderer.
        beam.AddComponent<rayshoot>().Trail = beam.AddComponent<LineRenderer>();

        // The ragdoll and the wreck are shared death replacements that destroy themselves after 3.
        GameObject ragdoll = Template("Ragdoll", null, typeof(ConstantForce), typeof(Rigidbody));
        ragdoll.AddComponent<DestroyRagdoll>().force = ragdoll.GetComponent<ConstantForce>();
        Child("Body", ragdoll.transform, new Vector3(0, 0.5f, 0), typeof(BoxCollider), typeof(MeshRenderer));
        ragdoll.AddComponent<destroyMe>().deathtimer = 3;
        GameObject wreck = Template("Wreck", null, typeof(MeshRenderer));
        wreck.AddComponent<destroyMe>().deathtimer = 3;

        // Each call builds one unit under the holder. Shooter adds a projectile weapon to the unit
        // it is given and returns the same unit.
        prefabs["Footman"] = Unit("Footman", NPCTypes.Melee, NPCEra.Medieval, DeadType.ByAnimation);
        prefabs["Giant"] = Unit("Giant", NPCTypes.Melee, NPCEra.Giant, DeadType.ByAnimation);
        prefabs["Rider"] = Unit("Rider", NPCTypes.Cavalry, NPCEra.Medieval, DeadType.ByReplacingObject);
        // Rider and Bomber both swap into the same wreck template when they die.
        prefabs["Rider"].GetComponent<NPCBehaviourType>().DeadReplacement = wreck;
        prefabs["Archer"] = Shooter(Unit("Archer", NPCTypes.Ranged, NPCEra.Medieval, DeadType.ByRagdoll), arrow);
        prefabs["Archer"].GetComponent<NPCBehaviourType>().RagDoll = ragdoll;
        prefabs["Bomber"] = Shooter(Unit("Bomber", NPCTypes.Ranged, NPCEra.Kamikaze, DeadType.ByReplacingObject), bomb);
        prefabs["Bomber"].GetComponent<NPCBehaviourType>().DeadReplacement = wreck;
        prefabs["Catapult"] = Shooter(Unit("Catapult", NPCTypes.Cars, NPCEra.Medieval, DeadType.ByThrowingChild), boulder);
        prefabs["Dragon"] = Shooter(Unit("Dragon", NPCTypes.AirWithStaticFire, NPCEra.Ancient, DeadType.ByAnimation), beam);
        prefabs["Gryphon"] = Shooter(Unit("Gryphon", NPCTypes.AirWithContinueFire, NPCEra.Ancient, DeadType.ByAnimation), bolt);
        prefabs["Gryphon"].GetComponent<NPCBehaviourType>().Tier = AirForceTier.StayInAir;

        // the Shaman throws a volley of guided bolts, one from each hand in turn
        GameObject shaman = prefabs["Shaman"] = Unit("Shaman", NPCTypes.Ranged, NPCEra.Ancient, DeadType.ByRagdoll);
        shaman.GetComponent<NPCBehaviourType>().RagDoll = ragdoll;
        // The Shaman bypasses Shooter and takes the sequential weapon, so its StrafeRange stays at
        // the 225 that Unit sets.
        NPCWeapon volley = shaman.GetComponent<NPCWeapon>();
        volley.Weapon = NPCWeapons.SEQUENCIAL;
        volley.SequencialBulletPrefab = Bullet("VolleyBolt", NPCProjectileBullet.MissleType.Guided, false);
        volley.Sequencialspark = Template("Spark", null);
        // Three hands sit at x -0.4, 0 and 0.4, and the spark origins reuse the same array.
        volley.SequencialProjectileOrigin = new[] { -0.4f, 0, 0.4f }.Select(x => Child("Hand", shaman.transform, new Vector3(x, 1, 1.2f)).transform).ToArray();
        volley.SequencialSparkOrigin = volley.SequencialProjectileOrigin;
        volley.SequencialShootingDelay = 0.2f;

        // the Warship carries a patrolling Wyvern that lands on its deck between passes
        GameObject ship = prefabs["Warship"] = Shooter(Unit("Warship", NPCTypes.Ships, NPCEra.Medieval, DeadType.ByThrowingChild), arrow);
        // The deck is a trigger at local height 2.5, behind the ship's centre.
        GameObject deck = Child("Deck", ship.transform, new Vector3(0, 2.5f, -1));
        deck.AddComponent<BoxCollider>().isTrigger = true;
        GameObject wyvern = Shooter(Unit("Wyvern", NPCTypes.AirWithContinueFire, NPCEra.Ancient, DeadType.ByAnimation), bolt);
        // The wyvern is parented under the deck, so each copy of the Warship carries its own
        // wyvern.
        wyvern.transform.SetParent(deck.transform, false);
        wyvern.GetComponent<NPCBehaviourType>().LandingPoint = deck.transform;
        wyvern.GetComponent<NPCBehaviour>().Health = 80;
        wyvern.GetComponent<NPCBehaviour>().AttackRange = 100;   // squared reach, enough from its flying height
        wyvern.GetComponent<NPCMovement>().MoveSpeed = 4;
        var parking = deck.AddComponent<PlaneParking>();
        parking.PlaneToPark = wyvern.transform;
        parking.PlaneToParkBehaviour = wyvern.GetComponent<NPCBehaviour>();
        // Passing true includes inactive objects, which covers everything under the inactive
        // holder. Any renderer still without a material gets a new Paint material.
        foreach (Renderer r in holder.GetComponentsInChildren<Renderer>(true))
            if (r.sharedMaterial == null) r.sharedMaterial = new Material("Paint");
    }

    static GameObject Unit(string name, NPCTypes type, NPCEra era, DeadType dead)
    {
        GameObject u = Template(name, null, typeof(NPCBehaviour), typeof(Animator));
        // The body is kinematic, so physics does not push units around, and the capsule's centre
        // sits 1 up.
        u.GetComponent<Rigidbody>().isKinematic = true;
        u.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        u.GetComponent<NPCStateManager>().UpdateDelay = 0.1f;
        u.GetComponent<NPCMovement>().RotateSpeed = 100;
        var behaviour = u.GetComponent<NPCBehaviour>();
        behaviour.SearchDelay = 0.5f;
        behaviour.StrafeRange = 225;
        behaviour.AttackRange = 4;
        behaviour.Damage = 20;
        // upgrade models named by upgrade number, each with a body to tint and cloth marked _Edit
        behaviour.Levels = new GameObject[4];
        // The level children are named "0" to "3", the same as their index in Levels.
        for (int l = 0; l < 4; l++)
        {
            GameObject level = behaviour.Levels[l] = Child(l.ToString(), u.transform, Vector3.zero, typeof(MeshRenderer));
            level.GetComponent<MeshRenderer>().sharedMaterial = new Material("Body");
            Child("Cloth", level.transform, Vector3.zero, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material("Cloth_Edit");
        }
        var kind = u.GetComponent<NPCBehaviourType>();
        kind.Type = type;
        kind.Era = era;
        kind.DeadEffect = dead;
        kind.RetreatPointOffset = 6;
        kind.retreatCoolDown = 1.5f;
        kind.moveUpTime = 0.1f;
        kind.rotatespeed = 100;
        kind.AttackRotateSpeed = 100;
        kind.EffectPoint = Child("EffectPoint", u.transform, new Vector3(0, 1.5f, 0));
        kind.BloodEffect = Template(name + "Blood", null);
        kind.DragonHitEffectParticle = kind.BloodEffect;
        kind.Particle = Template(name + "Dust", null);
        // Every unit gets this thrown child 2 above its origin, whatever its DeadEffect.
        kind.ChildThrowing = Child("Rider", u.transform, new Vector3(0, 2, 0), typeof(MeshRenderer));
        // the melee strike: a trigger in front that the weapon switches on
        GameObject blade = Child("Blade", u.transform, new Vector3(0, 1, 1.2f), typeof(BoxCollider), typeof(NPCMeleeWeaponAttack));
        blade.GetComponent<BoxCollider>().isTrigger = true;
        blade.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1.6f);
        // The strike trigger starts disabled.
        blade.GetComponent<BoxCollider>().enabled = false;
        return u;
    }

    /// <summary>
    /// Turns a unit into a shooter. One muzzle in front at height 1 serves as both projectile and
    /// spark origin, and StrafeRange rises from 225 to 400.
    /// </summary>
    static GameObject Shooter(GameObject u, GameObject bullet)
    {
        NPCWeapon w = u.GetComponent<NPCWeapon>();
        w.Weapon = NPCWeapons.PROJECTILE;
        w.BulletPrefab = bullet;
        w.spark = Template("Spark", null);
        w.ProjectileOrigin = new[] { Child("Muzzle", u.transform, new Vector3(0, 1, 1.2f)).transform };
        w.SparkOrigin = w.ProjectileOrigin;
        u.GetComponent<NPCBehaviour>().StrafeRange = 400;
        return u;
    }
}
