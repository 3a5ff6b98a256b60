/*
 * Dagger ability with only the base behaviour: 5 second cooldown, zero animation time.
 */
using UnityEngine;

public class DaggerAbility : WeaponAbility
{
    protected override void Start()
    {
        AbilityAnimationTime = 0;
        coolDown = 5;
        base.Start();
    }
}
