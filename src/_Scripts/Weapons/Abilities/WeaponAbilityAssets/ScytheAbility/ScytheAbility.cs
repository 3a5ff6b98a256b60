/*
 * Scythe ability with only the base behaviour: 5 second cooldown, zero animation time.
 */
using UnityEngine;

public class ScytheAbility : WeaponAbility
{
    protected override void Start()
    {
        coolDown = 5;
        AbilityAnimationTime = 0;
        base.Start();
    }
}
