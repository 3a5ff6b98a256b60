/*
 * Defines a head-slot item whose Health and Damage are offset from its level, and whose tooltip
 * lists the level, both stats and the extra-stat line.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;


[DataContract]
public class Head : Item
{
    [DataMember] int Health;
    [DataMember] int Damage;

    /// <summary>
    /// Level 5 gives Health 6 and Damage 7. LvL is assigned before the stats because they are
    /// computed from this.LvL rather than from the parameter.
    /// </summary>
    public Head(int LvL, int price, int Rarity)
    {
        extraStat = new ItemExtraStat(Rarity, LvL);
        this.Rarity = Rarity;
        this.LvL = LvL;
        Health = this.LvL + 1;
        Damage = this.LvL + 2;
        this.itemType = Itemtype.Head;
        Availability = 1;
        SetPrice(price);
    }

    public override ToolTipInformation getToolTipInformation()
    {
        string header = GetName();
        List<string> informations = new List<string>();
        informations.Add("LvL: " + getLvL());
        informations.Add("Health: " + Health);
        informations.Add("Dmg: " + Damage);
        informations.Add(extraStat.getStatsString());

        return new ToolTipInformation(header, informations, showDescription(), Rarity);
    }
    #region Getters
    public int GetHealth() { return Health; }

    public int GetDamage() { return Damage; }



    #endregion

}
