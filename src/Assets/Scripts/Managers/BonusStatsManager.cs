/*
 * Keeps the player's stats in line with equipped items by tracking the bonus it has added to
 * PlayerStats and swapping it out whenever UpdateStats runs. That method first subtracts the
 * previous totals, then either stops (forLoad true) or rebuilds them from the equipment list.
 * While rebuilding it caps attack speed, luck, double shot and crit so base plus bonus stops at
 * 100, then applies the new totals and raises onRefresh. OnDeloadBonusStatsFinished adds the kept
 * totals back, undoing a removal-only call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusStatsManager : MonoBehaviour, IResetable
{
    /// <summary>
    /// One entry per equipped item, holding the contribution actually added (capped values
    /// included), so the same amounts can be taken off later.
    /// </summary>
    private List<List<int>> ItemInfo = new List<List<int>>();


    public delegate void OnRefreshInventory();
    /// <summary>
    /// Raised after every full rebuild, but not when UpdateStats is called with true.
    /// </summary>
    public static event OnRefreshInventory onRefresh;

    /// <summary>
    /// Running totals currently added to PlayerStats; each is the sum of the matching slot across
    /// ItemInfo.
    /// </summary>
    private int BonusAp;
    private int BonusDmg;
    private int BonusHp;
    private int BonusAttackSpeed;
    private int BonusLuck;
    private int BonusDoubleShot;
    private int BonusCrit;
    private int BonusDefense;
    private int BonusLifeSteal;
    private int BonusThornstat;

    private PlayerInventory playerInv;

    private PlayerStats PlayerStats;

    private void Start()
    {
        playerInv = GameManager.instance.Player.GetComponent<PlayerInventory>();
        PlayerStats = playerInv.GetComponent<PlayerStats>();
        // UpdateStats runs on save and on inventory refresh; when a save finishes, the kept totals
        // are added back.
        PlayerStats.onSave += UpdateStats;
        UIPlayerInventory.onRefresh += UpdateStats;
        PlayerStats.onSaveFinished += OnDeloadBonusStatsFinished;
        // The totals are still zero here, so the removal step changes nothing before the first
        // build.
        UpdateStats(false);
    }

    private void OnDeloadBonusStatsFinished(bool onLoad)
    {
        PlayerStats.ChangeAbilityPower(BonusAp);
        PlayerStats.ChangeDmg(BonusDmg);
        PlayerStats.IncreaseMaxHealth(BonusHp);
        PlayerStats.ChangeAttackSpeedMod(BonusAttackSpeed);
        PlayerStats.ChangeDoubleShot(BonusDoubleShot);
        PlayerStats.ChangeLuckPercent(BonusLuck);
        PlayerStats.ChangeCritPercent(BonusCrit);
        PlayerStats.ChangeDefense(BonusDefense);
        PlayerStats.ChangeThornStat(BonusThornstat);
        PlayerStats.ChangeLifeSteal(BonusLifeSteal);
    }


    void UpdateStats(bool forLoad)
    {
        // Taking the old bonus off first means the cap checks below compare against the stats
        // without any item bonus.
        PlayerStats.ChangeAbilityPower(-BonusAp);
        PlayerStats.ChangeDmg(-BonusDmg);
        PlayerStats.IncreaseMaxHealth(-BonusHp);
        PlayerStats.ChangeAttackSpeedMod(-BonusAttackSpeed);
        PlayerStats.ChangeDoubleShot(-BonusDoubleShot);
        PlayerStats.ChangeLuckPercent(-BonusLuck);
        PlayerStats.ChangeCritPercent(-BonusCrit);
        PlayerStats.ChangeDefense(-BonusDefense);
        PlayerStats.ChangeThornStat(-BonusThornstat);
        PlayerStats.ChangeLifeSteal(-BonusLifeSteal);

        // Leaves the totals untouched so OnDeloadBonusStatsFinished can add the same values back.
        if (forLoad) return;

        // Subtracting every stored entry returns the totals to zero, since they were built only
        // from these entries.
        foreach (List<int> i in ItemInfo)
        {
            BonusAp = BonusAp - i[0];
            BonusDmg = BonusDmg - i[1];
            BonusHp = BonusHp - i[2];
            BonusAttackSpeed = BonusAttackSpeed - i[3];
            BonusLuck = BonusLuck - i[4];
            BonusDoubleShot = BonusDoubleShot - i[5];
            BonusCrit = BonusCrit - i[6];
            BonusDefense = BonusDefense - i[7];
            BonusThornstat = BonusThornstat - i[8];
            BonusLifeSteal = BonusLifeSteal - i[9];
        }
        ItemInfo.Clear();

        foreach (Item item in playerInv.ListOfEquipment)
        {
            if (item != null)
            {
                // Slots 0 to 9 are read as AP, damage, HP, attack speed, luck, double shot, crit,
                // defense, thorns and life steal.
                ItemInfo.Add(item.extraStat.GetStats());

                BonusAp = BonusAp + ItemInfo[ItemInfo.Count - 1][0];
                BonusDmg = BonusDmg + ItemInfo[ItemInfo.Count - 1][1];
                BonusHp = BonusHp + ItemInfo[ItemInfo.Count - 1][2];
                // The attack speed mod is multiplied by 100 to compare on a percent scale; at 100
                // or more only the gap is added and the entry is overwritten. E.g. mod 0.8, bonus
                // 10, item 15: 105 ≥ 100, gap 100-80-10 = 10, so the bonus becomes 20 and the
                // entry 10.
                if (PlayerStats.getAttackSpeedMod() * 100 + BonusAttackSpeed + ItemInfo[ItemInfo.Count - 1][3] >= 100)
                {
                    var tmpAs = (100 - PlayerStats.getAttackSpeedMod() * 100 - BonusAttackSpeed);
                    BonusAttackSpeed = BonusAttackSpeed + (int)Math.Round(tmpAs);
                    ItemInfo[ItemInfo.Count - 1][3] = (int)Math.Round(tmpAs);
                }
                else
                {
                    BonusAttackSpeed = BonusAttackSpeed + ItemInfo[ItemInfo.Count - 1][3];
                }
                // Same cap for luck; tmpLuck goes straight into int fields, so there is no
                // rounding step.
                if (PlayerStats.getLuck() + BonusLuck + ItemInfo[ItemInfo.Count - 1][4] >= 100)
                {
                    var tmpLuck = (100 - PlayerStats.getLuck() - BonusLuck);
                    BonusLuck = BonusLuck + tmpLuck;
                    ItemInfo[ItemInfo.Count - 1][4] = tmpLuck;
                }
                else
                {
                    BonusLuck = BonusLuck + ItemInfo[ItemInfo.Count - 1][4];
                }
                if (PlayerStats.getDoubleShotPercent() + BonusDoubleShot + ItemInfo[ItemInfo.Count - 1][5] >= 100)
                {
                    // The double shot percent is truncated to an int before subtracting, so 37.6
                    // with bonus 20 gives a gap of 100-37-20 = 43.
                    float tmpDouble = (100 - (int)PlayerStats.getDoubleShotPercent() - BonusDoubleShot);
                    BonusDoubleShot = BonusDoubleShot + (int)Math.Round(tmpDouble);
                    ItemInfo[ItemInfo.Count - 1][5] = (int)Math.Round(tmpDouble);

                }
                else
                {
                    BonusDoubleShot = BonusDoubleShot + ItemInfo[ItemInfo.Count - 1][5];
                }
                if (PlayerStats.getCrit() + BonusCrit + ItemInfo[ItemInfo.Count - 1][6] >= 100)
                {
                    // Crit is capped the same way, truncating the current value before taking the
                    // gap.
                    float tmpCr = (100 - (int)PlayerStats.getCrit() - BonusCrit);
                    BonusCrit = BonusCrit + (int)Math.Round(tmpCr);
                    ItemInfo[ItemInfo.Count - 1][6] = (int)Math.Round(tmpCr);
                }
                else
                {
                    BonusCrit = BonusCrit + ItemInfo[ItemInfo.Count - 1][6];
                }

                // Defense, thorns and life steal are added without any cap.
                BonusDefense = BonusDefense + ItemInfo[ItemInfo.Count - 1][7];

                BonusThornstat = BonusThornstat + ItemInfo[ItemInfo.Count - 1][8];

                BonusLifeSteal = BonusLifeSteal + ItemInfo[ItemInfo.Count - 1][9];


            }
        }
        PlayerStats.ChangeAbilityPower(BonusAp);
        PlayerStats.ChangeDmg(BonusDmg);
        PlayerStats.IncreaseMaxHealth(BonusHp);
        PlayerStats.ChangeAttackSpeedMod(BonusAttackSpeed);
        PlayerStats.ChangeDoubleShot(BonusDoubleShot);
        PlayerStats.ChangeLuckPercent(BonusLuck);
        PlayerStats.ChangeCritPercent(BonusCrit);
        PlayerStats.ChangeDefense(BonusDefense);
        PlayerStats.ChangeThornStat(BonusThornstat);
        PlayerStats.ChangeLifeSteal(BonusLifeSteal);

        onRefresh?.Invoke();
    }


    /// <summary>
    /// Clears the totals and entries without touching PlayerStats, so the next UpdateStats removes
    /// nothing before applying a fresh bonus.
    /// </summary>
    public void ResetThis()
    {
        StandartStats();
    }
    public void StandartStats()
    {
        BonusAp = 0;
        BonusDmg = 0;
        BonusHp = 0;
        BonusAttackSpeed = 0;
        BonusLuck = 0;
        BonusDoubleShot = 0;
        BonusCrit = 0;
        BonusDefense = 0;
        BonusLifeSteal = 0;
        BonusThornstat = 0;
        ItemInfo.Clear();
    }


}
