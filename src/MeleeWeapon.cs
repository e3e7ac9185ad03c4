/*
 * Deals melee damage after a delay. WeaponAttack schedules FireWeapon by name through Invoke,
 * which plays the swing sound and damages every AIBehaviour whose collider lies within
 * SphereRadius of WeaponOrigin on the layers in LayerIndex. AIWeapon fills its hidden fields
 * before use.
 */
using UnityEngine;

public class MeleeWeapon : MonoBehaviour
{
    #region variables

    [HideInInspector]
    [Header("Weapon Properties")]
    public float WeaponDamage;
 
    [HideInInspector]
    public float SphereRadius;

    [HideInInspector]
    public string CollisionMask;

    [HideInInspector]
    public int LayerIndex;
    
    [HideInInspector]
    public Transform WeaponOrigin;

    public AudioClip MeleeFire;

    private AudioSource Audio;
    private Collider[] Cols;

    #endregion variables

    #region private methods

    private void Start()
    {
        Audio = GetComponent<AudioSource>();
    }

    private void FireWeapon()
    {
        Audio.PlayOneShot(MeleeFire);

        Cols = Physics.OverlapSphere(WeaponOrigin.position, SphereRadius, LayerIndex);

        if (Cols.Length > 0)
        {
            for (int i = 0; i < Cols.Length; i++)
            {
                if (Cols[i].GetComponent<AIBehaviour>())
                {
                    Cols[i].GetComponent<AIBehaviour>().ReceiveDamage(WeaponDamage);
                }
            }
        }
    }

    #endregion private methods

    #region public methods

    public void WeaponAttack(float attackDelay)
    {
        Cols = null;

        // The string must match the method name, and each call queues a separate hit, so
        // overlapping attacks each land.
        Invoke("FireWeapon", attackDelay);
    }

    #endregion public methods
}
