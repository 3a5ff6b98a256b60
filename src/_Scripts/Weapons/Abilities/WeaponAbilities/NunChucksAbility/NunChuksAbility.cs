/*
 * On use, spawns the nunchuck prefab in the shared static ability container at the player's
 * position and attaches NunChuckThrow, which then drives its flight and pull.
 */
using UnityEngine;
using Unity.VisualScripting;

public class NunChuksAbility : WeaponAbility
{
    [SerializeField] private Transform NunChucksThrowerPf;
    protected override void Start()
    {
        coolDown = 5;
        AbilityAnimationTime = 0;
        base.Start();
    }

    protected override void OnAbilityUse()
    {
        base.OnAbilityUse();

        Transform nunchucksThrower = Instantiate(NunChucksThrowerPf, WeaponsAbilityManager.Instance.WeaponsAbilityStaticContainer);
        nunchucksThrower.position = GameManager.instance.Player.position;
        nunchucksThrower.AddComponent<NunChuckThrow>();

    }
}
