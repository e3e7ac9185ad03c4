/*
 * Pooled projectile that damages units on contact or in a blast. Awake caches its components, and
 * OnEnable plays the firing sound each time the pool spawns it. The trigger and collision handlers
 * apply damage and return the bullet to the "Projectiles" pool after DestroyTime, and OnDespawned
 * clears its velocity and the Exploded flag so the next spawn starts fresh.
 */
using UnityEngine;

public class ProjectileBullet : MonoBehaviour
{
    #region variables

    public string CollisionMask;

    public int LayerIndex;

    [Header("Bullet Properties")]
    public float BulletDamage = 10;

    public float DestroyTime = 2;

    [Header("Explosion Properties")]
    public bool isExplosive;

    public float ExplosionRadius;

    public AudioClip ExplosionSound;

    public AudioClip FireSound;

    private Transform Self;
    private Rigidbody RB;
    private AudioSource Audio;
    /// <summary>
    /// Keeps an explosive bullet from blowing up more than once per spawn.
    /// </summary>
    private bool Exploded;

    #endregion variables

    #region private methods

    private void Awake () 
    {
        Self = GetComponent<Transform>();
        RB = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
	}

    private void OnEnable()
    {
        Audio.PlayOneShot(FireSound);
    }

    private void ActivateExplosion()
    {   
        Audio.PlayOneShot(ExplosionSound);

        Vector3 HitPoint = Self.position;

        // LayerIndex is the target's layer number, as OnTriggerEnter compares it; the overlap
        // takes its mask.
        Collider[] Cols = Physics.OverlapSphere(HitPoint, ExplosionRadius, 1 << LayerIndex);

        for (int i = 0; i < Cols.Length; i++)
        {
            if (Cols[i].GetComponent<AIBehaviour>())
            {
                Cols[i].GetComponent<AIBehaviour>().ReceiveDamage(BulletDamage);
            }
        }
    }

    private void OnTriggerEnter(Collider Col)
    {
        // An explosive bullet explodes on its first trigger contact with any layer; only a
        // non-explosive bullet checks LayerIndex.
        if(isExplosive && !Exploded)
        {
            Exploded = true;
            ActivateExplosion();
        }
        else if(Col.gameObject.layer == LayerIndex)
        {
            // A part on the target's layer that is no unit takes no damage.
            if (Col.GetComponent<AIBehaviour>())
                Col.GetComponent<AIBehaviour>().ReceiveDamage(BulletDamage);
            DespawnObject(DestroyTime);
        }
    }

    private void OnCollisionEnter(Collision Col)
    {
        // Any solid collision despawns the bullet after DestroyTime, exploding first if it is
        // explosive and has not exploded yet.
        if(isExplosive && !Exploded)
        {
            Exploded = true;
            ActivateExplosion();
            DespawnObject(DestroyTime);
        }
        else
        {
            DespawnObject(DestroyTime);
        }
    }

    /// <summary>
    /// Send the gameobject back to the object pool.
    /// </summary>
    /// <param name="Timer">Time for the object to be destroyed</param>
    private void DespawnObject(float Timer)
    {
        PathologicalGames.PoolManager.Pools["Projectiles"].Despawn(gameObject.transform, Timer);
    }

    void OnDespawned()
    {
        // Zeroing both velocities stops a reused bullet from carrying its old motion into the next
        // spawn.
        RB.velocity = Vector3.zero;
        RB.angularVelocity = Vector3.zero;
        Exploded = false;
    }

    #endregion private methods
}
