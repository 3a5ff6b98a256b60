/*
 * Anima upgrade that raises ability power by StatUpgrade per purchase, with a prompt that shows
 * the current step and price. ResetThis waits one frame, then adds the whole accumulated extraStat
 * back to ability power.
 */
using System.Collections;
using UnityEngine;

public class UpgradeAnimaAbilityPower : UpgradeSlotAnima, IResetable
{
    protected override void Init()
    {
        modifiableText = "Upgrade Your AbilityPower Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
        modifiableUpgradedText = "AbilityPower";
    }
    protected override void RefreshText()
    {
        modifiableText = "Upgrade Your AbilityPower Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
    }
    protected override void DoOnUpgrade()
    {
        PlayerStats.ChangeAbilityPower(StatUpgrade);
    }
    public void ResetThis()
    {
        StartCoroutine(DelayAction());
    }
    IEnumerator DelayAction()
    {
        yield return 0;
        PlayerStats.ChangeAbilityPower(extraStat);
    }

    public void StandartStats()
    {
    }
}
