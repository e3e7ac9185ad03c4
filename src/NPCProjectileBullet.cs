using UnityEngine;

/// <summary>
/// Pooled projectile that seeks, flies straight or arcs to its target, and may deal area damage on
/// impact.
/// </summary>
public class NPCProjectileBullet : MonoBehaviour
{
    public enum BulletType { Arrow_Rock, Caster };
    public string CollisionMask;
    public int LayerMaskVal;
    public int LayerIndex;
    public AudioClip FireSound;
    public BulletType type;

    //Bullet properites
    [Header("Bullet Properties")]
    public float BulletDamage = 10.0f;
    public float DestroyTime = 2.0f;

    //Explosion
    [Header("Explosion Properties")]
    public bool isExplosive;
    public GameObject ExplosionEffect;
    public float ExplosionRadius;
    public AudioClip ExplosionSound;

    //Missile Type
    public enum MissleType { Guided, Straight, Trajectory};
    [Header("Guided Missile")]
    public MissleType missileType;
    public float noise;
    public GameObject targetObject;
    public Collider targetCollider;
    public float acceleration = 1;

    // seek target damping
    public float seekPrecision = 1.3f;

    public float effectRadius = 5;

    public float effectDamage = 5;

    public float effectForce = 5;

    public float speed = 10;

    public float dist = 10;

    // our transform cache
    protected Transform tr;

    // distance already passed
    protected float lifeDistance;

    Vector3 dir; // current direction
    float currentSpeed; // current speed
    Transform Self; //Get components
    Rigidbody RB;
    AudioSource Audio;
    bool Exploded;
    Transform particle;

    private void Awake()
    {
        Self = GetComponent<Transform>();
        RB = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
        tr = transform;
    }

    /// <summary>
    /// Runs on every pool spawn, so direction and speed restart from zero each shot.
    /// </summary>
    void OnEnable()
    {
        if (Audio != null)
        {
            Audio.PlayOneShot(FireSound);
        }
        dir = transform.forward;
        currentSpeed = 0.0f;
    }
    void Start()
    {
        // Start runs only once per pooled instance, so this five-second despawn applies to the
        // first spawn only.
        DespawnObject(5);
    }

    void ActivateExplosion()
    {
        Vector3 pos = Self.position;
        // Only colliders on LayerMaskVal with an NPCBehaviour take the blast damage.
        Collider[] cols = Physics.OverlapSphere(pos, ExplosionRadius, LayerMaskVal);

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].GetComponent<NPCBehaviour>())
            {
                cols[i].GetComponent<NPCBehaviour>().ReceiveDamage(BulletDamage);
            }
        }

        DespawnObject(DestroyTime);
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        if (missileType == MissleType.Guided) //Guided missiles
        {
            if (targetCollider != null)
            {
                // hone in on target
                Vector3 targ = targetCollider.bounds.center; //Targetting center of the target
                                                             // random noise
                targ += transform.right * (Mathf.PingPong(Time.time, 1) - 0.5f) * noise;

                // Get the normalized (scale to 0-1) direction to our target
                Vector3 delta = targ - tr.position;
                float dist = delta.magnitude;
                delta /= dist;

                // if target is near, make the bullet come down, for player to dodge
                if (dist < 1f)
                {
                    delta += Vector3.down * 0.25f;
                }

                // The thrust is the change of direction. In nature, it cannot be changed instantly
                // like a transform forward, but over a period of time. 
                int thrust = Vector3.Angle(transform.forward, delta) > 90f ? 1 : 2;

                // adjust dir to always face the target, damping it to expected precision
                dir = Vector3.Slerp(dir, delta, Time.deltaTime * seekPrecision * thrust);
                tr.rotation = Quaternion.LookRotation(dir);

                // accelerate missile
                currentSpeed = Mathf.Lerp(currentSpeed, speed, Time.deltaTime * acceleration);

                // perform forward translation
                tr.position += dir * currentSpeed * Time.deltaTime;
                // update traveling distance
                lifeDistance += currentSpeed * Time.deltaTime;
            }else
            {
                DespawnObject(0);
            }
        }
        else if (missileType == MissleType.Straight) //Straight missiles
        {
            if (targetCollider != null)
            {
                // Moves a fixed 0.5 units per frame toward a point one unit above the target's
                // origin, so speed depends on frame rate.
                transform.position = Vector3.MoveTowards(transform.position, targetObject.transform.position + Vector3.up * 1f, 0.5f);
            }
            else
            {
                DespawnObject(0);
            }
            
        }
        else if (missileType == MissleType.Trajectory) //Trajectory Missile
        {
            // Velocity is recomputed every frame from the current position to the target.
            GetComponent<Rigidbody>().velocity = BallisticTarget(targetObject.transform);
        }
    }
    
    Vector3 BallisticTarget(Transform target)
    {
        Vector3 distance = target.position - transform.position;
        float targetHeight = distance.y;
        distance.y = 0;
        float distanceMag = distance.magnitude;
        // Setting y to the flat distance makes the launch direction 45 degrees up.
        distance.y = distanceMag;

        distanceMag += targetHeight;

        // Example: 10 flat, 0 height, gravity 9.81 gives v = sqrt(10 * 9.81 * 3) ≈ 17.2 along a
        // 45-degree direction.
        float v = Mathf.Sqrt(distanceMag * Physics.gravity.magnitude * 3);
        
        return v * distance.normalized;
    }

    private void OnCollisionEnter(Collision Col)
    {
        
        // Only hits on LayerIndex deal damage; anything else despawns the projectile at once.
        if (Col.gameObject.layer == LayerIndex)
        {
            if (isExplosive)
            {
                if (CameraMovement.Instance != null)
                    CameraMovement.Instance.CameraShake();
                if (ExplosionEffect != null)
                    particle = PathologicalGames.PoolManager.Pools["Projectiles"].Spawn(ExplosionEffect, Col.contacts[0].point, Quaternion.identity);

                ActivateExplosion();
                Exploded = true;

            }
            // An explosive hit also damages the collided unit directly, on top of the blast, which
            // has already scheduled the despawn.
            if (Col.gameObject.GetComponent<NPCBehaviour>())
                Col.gameObject.GetComponent<NPCBehaviour>().ReceiveDamage(BulletDamage);
            if (!isExplosive)
                DespawnObject(DestroyTime);
        }else
        {
            DespawnObject(0);
        }
    }

    void DespawnObject(float Timer)
    {
        PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(this.gameObject.transform, Timer);
    }
    /// <summary>
    /// Pool callback: clears physics motion so a reused projectile starts still, and returns the
    /// explosion effect to the pool.
    /// </summary>
    void OnDespawned()
    {
        RB.velocity = Vector3.zero;
        RB.angularVelocity = Vector3.zero;

        Exploded = false;
        if (particle != null)
        {
            PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(particle, 0.5f);
            particle = null;
        }
    }
}
