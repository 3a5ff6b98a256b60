/*
 * Anima upgrade for damage: each purchase adds StatUpgrade damage, and the prompt shows the step
 * and price. On reset, after one frame, the full extraStat bought so far is added back to damage.
 */
using System.Collections;
using UnityEngine;

public class UpgradeAnimaDmgSlot : UpgradeSlotAnima, IResetable
{
    protected override void Init()
    {
        modifiableText = "Upgrade Your Damage Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
        modifiableUpgradedText = "Damage";
    }
    protected override void RefreshText()
    {
        modifiableText = "Upgrade Your Damage Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
    }
    protected override void DoOnUpgrade()
    {
        PlayerStats.ChangeDmg(StatUpgrade);
    }
    public void ResetThis()
    {
        StartCoroutine(DelayAction());
    }
    IEnumerator DelayAction()
    {
        yield return 0;
        PlayerStats.ChangeDmg(extraStat);
    }
    public void StandartStats()
    {
    }
}
