/*
 * Anima upgrade that raises the gold in the starting chest, adding the accumulated extraStat back
 * to the chest gold modifier one frame after each reset.
 */
using System.Collections;
using UnityEngine;

public class UpgradeAnimaStartChest : UpgradeSlotAnima, IResetable
{
    protected override void Init()
    {
        // A fresh slot steps by 50 instead of the base 2; loaded slots keep their saved step.
        if(!loaded)
        {
            StatUpgrade = 50;
        }
        modifiableText = "Upgrade Your Starting Chest Gold Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
        modifiableUpgradedText = "Start Chest Gold";
    }
    protected override void RefreshText()
    {
        modifiableText = "Upgrade Your Starting Chest Gold Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
    }
    protected override void DoOnUpgrade()
    {
        PlayerStats.ChangeChestGoldMod(StatUpgrade);
    }
    public void ResetThis()
    {
        StartCoroutine(DelayAction());
    }
    IEnumerator DelayAction()
    {
        yield return 0;
        PlayerStats.ChangeChestGoldMod(extraStat);
    }
    public void StandartStats()
    {
    }
}
