/*
 * After the base cooldown broadcast, each use raises the static empowered event for any listeners;
 * cooldown is 5 seconds.
 */
using UnityEngine;

public class HandAbility : WeaponAbility
{
    public delegate void EmpowerNextHand();
    public static event EmpowerNextHand empowered;

    protected override void Start()
    {
        AbilityAnimationTime = 0;
        coolDown = 5;
        base.Start();
    }

    protected override void OnAbilityUse()
    {
        base.OnAbilityUse();

        empowered?.Invoke();

    }
}
