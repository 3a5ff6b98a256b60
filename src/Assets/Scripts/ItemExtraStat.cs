/*
 * Rolls and stores at most one random bonus stat for an item. The constructor makes a single
 * chance roll against a threshold set by Rarity. On success it picks one of ten stats and draws
 * its value from a range that widens with Rarity, and also with LvL for ability power, damage,
 * health and defense. It then appends the value and a label to a display string. getStatsString
 * exposes that string for tooltips, and GetStats exposes all ten values as a list, of which at
 * most one is non-zero after construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class ItemExtraStat
{
    /// <summary>
    /// Holds only the header until the constructor appends one value and label, giving for example
    /// 'Extra Stats:\n3 Dmg'.
    /// </summary>
    [DataMember]
    private string BonusStatsString = "Extra Stats:\n";

    [DataMember]
    public int BonusAp = 0;
    [DataMember]
    public int BonusDmg = 0;
    [DataMember]
    public int BonusHp = 0;
    [DataMember]
    public int BonusAttackSpeed = 0;
    [DataMember]
    public int BonusLuck = 0;
    [DataMember]
    public int BonusDoubleShot = 0;
    [DataMember]
    public int BonusCrit = 0;
    [DataMember]
    public int BonusDefense = 0;
    [DataMember]
    public int BonusThornmail = 0;
    [DataMember]
    public int BonusLifesteal = 0;
    /// <summary>
    /// Index 0 to 9 of the rolled stat. It is written only when the constructor leaves its switch
    /// by break or matches no case. The early returns for Rarity -1 and for a failed roll leave it
    /// at 0, which is also the code for ability power.
    /// </summary>
    [DataMember]
    private int whichStat = 0;

    /// <summary>
    /// An unchanged string means no stat was rolled, so this returns an empty string rather than a
    /// bare header.
    /// </summary>
    public string getStatsString()
    {
        if (BonusStatsString == "Extra Stats:\n")
        {
            return "";
        }
        
        return BonusStatsString;
    }

    /// <summary>
    /// Builds a new list on each call in a fixed order: AbilityPower, Dmg, Health, AttackSpeed,
    /// Luck, DoubleShot, Crit, Defense, Thornmail, Lifesteal. Callers that index it rely on this
    /// order, which puts Thornmail before Lifesteal, the reverse of whichStat codes 8 and 9.
    /// </summary>
    public List<int> GetStats()
    {
        List<int> temp = new List<int>();
        temp.Add(BonusAp);
        temp.Add(BonusDmg);
        temp.Add(BonusHp);
        temp.Add(BonusAttackSpeed);
        temp.Add(BonusLuck);
        temp.Add(BonusDoubleShot);
        temp.Add(BonusCrit);
        temp.Add(BonusDefense);
        temp.Add(BonusThornmail);
        temp.Add(BonusLifesteal);
        return temp;
    }
    /// <summary>
    /// Each call creates its own System.Random. Rarity -1 returns at once with no stat, and a
    /// failed chance roll also returns early, skipping the whichStat store at the end.
    /// </summary>
    public ItemExtraStat(int Rarity, int LvL)
    {
        System.Random rand = new System.Random();
        // Random.Next excludes its upper bound, so shouldIGet is 0 to 100 (101 values) and
        // whichStat is 0 to 9. The local whichStat hides the field until the final assignment.
        int shouldIGet = rand.Next(0, 101);
        int whichStat = rand.Next(0, 10);
        int maxstats= 1;
        switch (Rarity)
        {
            case -1:
                return;
            case 0:
                // Rarity 0 succeeds for shouldIGet 0 to 4, that is 5 of 101 values. maxstats is
                // LvL / 5, raised to at least 1.
                if (shouldIGet <= 4)
                {
                    // Random.Next(1, maxstats) excludes maxstats and returns 1 when both bounds
                    // are equal. Level-scaled stats therefore range from 1 to maxstats - 1, or are
                    // exactly 1 when maxstats is 1. Example: LvL 23 gives maxstats 4 and a value
                    // of 1 to 3, while LvL 7 gives maxstats 1 and always 1.
                    maxstats = LvL / 5;
                    if (maxstats <= 1)
                    {
                        maxstats = 1;
                    }
                    // At this rarity the fixed-range stats are AttackSpeed, Luck, DoubleShot and
                    // Crit at 1 to 2, and LifeSteal and ThornStat at 1 to 9.
                    switch (whichStat)
                    {
                        case 0:
                            this.BonusAp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusAp + " AbilityPower";
                            break;
                        case 1:
                            this.BonusDmg = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDmg + " Dmg";
                            break;
                        case 2:
                            this.BonusHp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusHp + " Health";
                            break;
                        case 3:
                            this.BonusAttackSpeed = rand.Next(1, 3);
                            this.BonusStatsString += this.BonusAttackSpeed + " AttackSpeed";
                            break;
                        case 4:
                            this.BonusLuck = rand.Next(1, 3);
                            this.BonusStatsString += this.BonusLuck + " Luck";
                            break;
                        case 5:
                            this.BonusDoubleShot = rand.Next(1, 3);
                            this.BonusStatsString += this.BonusDoubleShot + " DoubleShot";
                            break;
                        case 6:
                            this.BonusCrit = rand.Next(1, 3);
                            this.BonusStatsString += this.BonusCrit + " Crit";
                            break;
                        case 7:
                            this.BonusDefense = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDefense + " Defense";
                            break;
                        case 8:
                            this.BonusLifesteal = rand.Next(1, 10);
                            this.BonusStatsString += this.BonusLifesteal + " LifeSteal";
                            break;
                        case 9:
                            this.BonusThornmail = rand.Next(1, 10);
                            this.BonusStatsString += this.BonusThornmail + " ThornStat";
                            break;
                    }
                    // This break leaves the outer switch so the rolled index is stored; the return
                    // below is the failed-roll path.
                    break;
                }
                return;
            case 1:
                // Rarity 1 succeeds for 10 of 101 values and uses maxstats LvL / 4. AttackSpeed,
                // Luck, DoubleShot and Crit roll 1 to 5; LifeSteal and ThornStat roll 1 to 19.
                if (shouldIGet <= 9)
                {
                    maxstats = LvL / 4;
                    if (maxstats <= 1)
                    {
                        maxstats = 1;
                    }
                    switch (whichStat)
                    {
                        case 0:
                            this.BonusAp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusAp + " AbilityPower";
                            break;
                        case 1:
                            this.BonusDmg = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDmg + " Dmg";
                            break;
                        case 2:
                            this.BonusHp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusHp + " Health";
                            break;
                        case 3:
                            this.BonusAttackSpeed = rand.Next(1, 6);
                            this.BonusStatsString += this.BonusAttackSpeed + " AttackSpeed";
                            break;
                        case 4:
                            this.BonusLuck = rand.Next(1, 6);
                            this.BonusStatsString += this.BonusLuck + " Luck";
                            break;
                        case 5:
                            this.BonusDoubleShot = rand.Next(1, 6);
                            this.BonusStatsString += this.BonusDoubleShot + " DoubleShot";
                            break;
                        case 6:
                            this.BonusCrit = rand.Next(1, 6);
                            this.BonusStatsString += this.BonusCrit + " Crit";
                            break;
                        case 7:
                            this.BonusDefense = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDefense + " Defense";
                            break;
                        case 8:
                            this.BonusLifesteal = rand.Next(1, 20);
                            this.BonusStatsString += this.BonusLifesteal + " LifeSteal";
                            break;
                        case 9:
                            this.BonusThornmail = rand.Next(1, 20);
                            this.BonusStatsString += this.BonusThornmail + " ThornStat";
                            break;
                    }
                    break;
                }
                return;
            case 2:
                // Rarity 2 succeeds for 17 of 101 values and uses maxstats LvL / 3. Fixed stats
                // roll 1 to 11, and LifeSteal and ThornStat 1 to 29. Example: LvL 30 gives
                // maxstats 10, so Dmg is 1 to 9.
                if (shouldIGet <= 16)
                {
                    maxstats = LvL / 3;
                    if (maxstats <= 1)
                    {
                        maxstats = 1;
                    }
                    switch (whichStat)
                    {
                        case 0:
                            this.BonusAp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusAp + " AbilityPower";
                            break;
                        case 1:
                            this.BonusDmg = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDmg + " Dmg";
                            break;
                        case 2:
                            this.BonusHp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusHp + " Health";
                            break;
                        case 3:
                            this.BonusAttackSpeed = rand.Next(1, 12);
                            this.BonusStatsString += this.BonusAttackSpeed + " AttackSpeed";
                            break;
                        case 4:
                            this.BonusLuck = rand.Next(1, 12);
                            this.BonusStatsString += this.BonusLuck + " Luck";
                            break;
                        case 5:
                            this.BonusDoubleShot = rand.Next(1, 12);
                            this.BonusStatsString += this.BonusDoubleShot + " DoubleShot";
                            break;
                        case 6:
                            this.BonusCrit = rand.Next(1, 12);
                            this.BonusStatsString += this.BonusCrit + " Crit";
                            break;
                        case 7:
                            this.BonusDefense = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDefense + " Defense";
                            break;
                        case 8:
                            this.BonusLifesteal = rand.Next(1, 30);
                            this.BonusStatsString += this.BonusLifesteal + " LifeSteal";
                            break;
                        case 9:
                            this.BonusThornmail = rand.Next(1, 30);
                            this.BonusStatsString += this.BonusThornmail + " ThornStat";
                            break;
                    }
                    break;
                }
                return;
            case 3:
                // Rarity 3 succeeds for 48 of 101 values and uses maxstats LvL / 2. Fixed stats
                // roll 1 to 14, and LifeSteal and ThornStat 1 to 39. SetItem rolls stat-holder
                // rarities 0 to 3, so this is the highest tier it produces.
                if (shouldIGet <= 47)
                {
                    maxstats = LvL / 2;
                    if (maxstats <= 1)
                    {
                        maxstats = 1;
                    }
                    switch (whichStat)
                    {
                        case 0:
                            this.BonusAp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusAp + " AbilityPower";
                            break;
                        case 1:
                            this.BonusDmg = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDmg + " Dmg";
                            break;
                        case 2:
                            this.BonusHp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusHp + " Health";
                            break;
                        case 3:
                            this.BonusAttackSpeed = rand.Next(1, 15);
                            this.BonusStatsString += this.BonusAttackSpeed + " AttackSpeed";
                            break;
                        case 4:
                            this.BonusLuck = rand.Next(1, 15);
                            this.BonusStatsString += this.BonusLuck + " Luck";
                            break;
                        case 5:
                            this.BonusDoubleShot = rand.Next(1, 15);
                            this.BonusStatsString += this.BonusDoubleShot + " DoubleShot";
                            break;
                        case 6:
                            this.BonusCrit = rand.Next(1, 15);
                            this.BonusStatsString += this.BonusCrit + " Crit";
                            break;
                        case 7:
                            this.BonusDefense = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDefense + " Defense";
                            break;
                        case 8:
                            this.BonusLifesteal = rand.Next(1, 40);
                            this.BonusStatsString += this.BonusLifesteal + " LifeSteal";
                            break;
                        case 9:
                            this.BonusThornmail = rand.Next(1, 40);
                            this.BonusStatsString += this.BonusThornmail + " ThornStat";
                            break;
                    }
                    break;
                }
                return;
            case 4:
                // Rarity 4 succeeds for 67 of 101 values and uses LvL itself as maxstats. Fixed
                // stats roll 1 to 19, and LifeSteal and ThornStat 1 to 49.
                if (shouldIGet <= 66)
                {
                    maxstats = LvL;
                    if (maxstats <= 1)
                    {
                        maxstats = 1; 
                    }
                    switch (whichStat)
                    {
                        case 0:
                            this.BonusAp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusAp + " AbilityPower";
                            break;
                        case 1:
                            this.BonusDmg = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDmg + " Dmg";
                            break;
                        case 2:
                            this.BonusHp = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusHp + " Health";
                            break;
                        case 3:
                            this.BonusAttackSpeed = rand.Next(1, 20);
                            this.BonusStatsString += this.BonusAttackSpeed + " AttackSpeed";
                            break;
                        case 4:
                            this.BonusLuck = rand.Next(1, 20);
                            this.BonusStatsString += this.BonusLuck + " Luck";
                            break;
                        case 5:
                            this.BonusDoubleShot = rand.Next(1, 20);
                            this.BonusStatsString += this.BonusDoubleShot + " DoubleShot";
                            break;
                        case 6:
                            this.BonusCrit = rand.Next(1, 20);
                            this.BonusStatsString += this.BonusCrit + " Crit";
                            break;
                        case 7:
                            this.BonusDefense = rand.Next(1, maxstats);
                            this.BonusStatsString += this.BonusDefense + " Defense";
                            break;
                        case 8:
                            this.BonusLifesteal = rand.Next(1, 50);
                            this.BonusStatsString += this.BonusLifesteal + " LifeSteal";
                            break;
                        case 9:
                            this.BonusThornmail = rand.Next(1, 50);
                            this.BonusStatsString += this.BonusThornmail + " ThornStat";
                            break;
                    }
                    break;
                }
                return;
        }

        // Reached after a successful roll, or when Rarity matches no case (below -1 or above 4).
        // In the second case a random index is stored although no stat was applied.
        this.whichStat = whichStat;
    }



}
