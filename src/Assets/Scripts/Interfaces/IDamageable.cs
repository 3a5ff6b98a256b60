/*
 * Declares damage, knockback, player-check and pull-check methods; takeDamage's caller argument
 * defaults to null.
 */
using UnityEngine;

public interface IDamageable
{
    void takeDamage(float dmg, int whichWeapon, IDamageable caller = null);

    void takeKnockBack(Vector3 positionOfKnocker, int strength);

    bool isPlayer();

    System.Tuple<bool, Transform> canBePulledByPlayer();
}
