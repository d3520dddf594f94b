/*
 * Receives Hit messages and only logs which entity struck it.
 */
using UnityEngine;

public class ElectroCharger : MonoBehaviour
{
    public void Hit(DamageData whatHit)
    {
        Debug.LogWarning("Charger hit by " + whatHit.damagingEntity.name);
    }
}
