/*
 * Defines a chest-slot item whose base Health and Damage scale from its level, and builds its
 * tooltip from those stats plus the extra-stat line.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class ChestPlate : Item
{
    [DataMember] int Health;
    [DataMember] int Damage;

    /// <summary>
    /// Stats come from lvl: lvl 5 gives Health 10 and Damage 5. Rarity goes to both the extra stats
    /// and the tooltip.
    /// </summary>
    public ChestPlate(int lvl, int price, int Rarity)
    {
        extraStat = new ItemExtraStat(Rarity, lvl);
        this.Rarity = Rarity;
        Availability = 2;
        LvL = lvl;
        Health = lvl * 2;
        Damage = lvl;
        itemType = Itemtype.ChestPlate;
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
