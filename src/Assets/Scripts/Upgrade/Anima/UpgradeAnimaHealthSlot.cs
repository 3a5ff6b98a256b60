/*
 * Anima upgrade for maximum health that heals the player to full on each purchase. ResetThis waits
 * one frame, adds the accumulated extraStat only if something was bought, and always heals to
 * full.
 */
using System.Collections;
using UnityEngine;

public class UpgradeAnimaHealthSlot : UpgradeSlotAnima, IResetable
{
    protected override void Init()
    {
        // On a fresh slot, this replaces the base default step of 2 with 25; a loaded step is
        // kept.
        if (!loaded)
        {
            StatUpgrade = 25;
        }
        modifiableText = "Upgrade Your Health Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
        modifiableUpgradedText = "Health";
    }
    protected override void RefreshText()
    {
        modifiableText = "Upgrade Your Health Permanently by " + StatUpgrade.ToString() + " for " + price.ToString() + " Anima";
    }
    protected override void DoOnUpgrade()
    {
        PlayerStats.IncreaseMaxHealth(StatUpgrade);
        PlayerStats.HealFullLife();
    }
    public void ResetThis()
    {
        StartCoroutine(DelayAction());
    }
    IEnumerator DelayAction()
    {
        yield return 0;
        if (upgradeCount != 0)
        {
            PlayerStats.IncreaseMaxHealth(extraStat);
        }
        PlayerStats.HealFullLife();
    }
    public void StandartStats()
    {
    }
}
