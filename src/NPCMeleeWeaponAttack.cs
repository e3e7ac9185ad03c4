/*
 * When a collider on layer EnemyLayer (12 by default) that has an NPCBehaviour enters the trigger,
 * it takes Damage once, then Col is disabled so one swing hits one target.
 */
using UnityEngine;

public class NPCMeleeWeaponAttack : MonoBehaviour
{
    public float Damage;
    public Collider Col;
    public int EnemyLayer=12;

    // Use this for initialization
    void Start()
    {
        Col = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == EnemyLayer && other.GetComponent<NPCBehaviour>() != null)
        {
            other.GetComponent<NPCBehaviour>().ReceiveDamage(Damage);
            Col.enabled = false;
        }
    }
}
