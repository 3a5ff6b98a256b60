/*
 * Sword ability with a 5 second cooldown and 2 seconds of animation time. It enables the player's
 * sword movement passive while alive and disables it in OnDestroy. Each use spawns a Whirl prefab
 * as a child of this object.
 */
using Unity.VisualScripting;
using UnityEngine;

public class SwordAbility : WeaponAbility
{
    [SerializeField] private Transform whirlPf;

    protected override void Start()
    {
        AbilityAnimationTime = 2;
        coolDown = 5;
        GameManager.instance.Player.GetComponent<PlayerMovement>().MovementSpeedIncreaseForSwordPassive = true;

        base.Start();
    }


    protected override void OnAbilityUse()
    {
        base.OnAbilityUse();
        Transform whirlTmp = Instantiate(whirlPf, transform);
        Whirl whirlScript = whirlTmp.AddComponent<Whirl>();
    }



    private void OnDestroy()
    {
        GameManager.instance.Player.GetComponent<PlayerMovement>().MovementSpeedIncreaseForSwordPassive = false;
    }
}
