/*
 * Anima upgrade for pet damage: each purchase adds StatUpgrade. ResetThis waits 0.2 s before
 * adding the accumulated extraStat back, longer than the one-frame wait used by the damage,
 * health, ability power and chest upgrades.
 */
using System.Collections;
using UnityEngine;

public class UpgradePermanentPetDmg : UpgradeSlotAnima, IResetable
{
    protected override void Init()
    {
        modifiableText = "Upgrade Your PetDamage Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
        modifiableUpgradedText = "PetDamage";
    }
    protected override void RefreshText()
    {
        modifiableText = "Upgrade Your PetDamage Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
    }
    protected override void DoOnUpgrade()
    {
        PlayerStats.ChangePetDamage(StatUpgrade);
    }
    public void ResetThis()
    {
        StartCoroutine(DelayAction());
    }
    IEnumerator DelayAction()
    {
        yield return new WaitForSeconds(0.2f);
        PlayerStats.ChangePetDamage(extraStat);
    }
    public void StandartStats()
    {
        
    }
}
