/*
 * A serializable item for weapons and tools, built from a numeric ID. IDs 0 to 8 make weapons with
 * Availability 3 to 11 and damage of twice the level. IDs from 9 go to SetTool, which sets the
 * Pickaxe, Axe or Hoe type with Availability 12 to 14. Availability is what ItemsScript uses to
 * choose an equipment slot. The tooltip shows the level and extra stats, plus damage for weapons
 * only.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;



[DataContract(IsReference = true)]
public class Weapon : Item
{
    [DataMember] private bool isTool;
    [DataMember] private int Dmg;

    //summary: method to create a Weapon. Throws for an unknown Weapon ID,
    //has the Ability to create a Tool. Tools currently are: 9 = Pickaxe, 10 = Axe, 11 = Hoe
    public Weapon(int LvL, int Price, int whichWeapon, int Rarity)
    {
        // Tools skip the weapon setup, so price and rarity are not set here and Dmg stays 0.
        if (whichWeapon >= 9)
        {
            SetTool(LvL, whichWeapon);
            return;
        }

        extraStat = new ItemExtraStat(Rarity, LvL);
        Availability = 3;
        // e.g. LvL 5 gives Dmg 10.
        Dmg = LvL * 2;
        this.LvL = LvL;
        itemType = Itemtype.Weapon;
        this.Rarity = Rarity;
        SetPrice(Price);
        // Availability ends as whichWeapon + 3, e.g. ID 4 gives 7.
        switch (whichWeapon)
        {

            case 0:
                Availability = 3;
                break;

            case 1:
                Availability = 4;
                break;

            case 2:
                Availability = 5;
                break;

            case 3:
                Availability = 6;
                break;

            case 4:
                Availability = 7;
                break;

            case 5:
                Availability = 8;
                break;


            case 6:
                Availability = 9;
                break;

            case 7:
                Availability = 10;
                break;

            case 8:
                Availability = 11;
                break;

            // Only negative IDs reach this, because IDs of 9 or more returned earlier.
            default:
                throw new Exception("There is no Weapon with the ID " + whichWeapon + " or more try to Read the Summary of the Function!");
        }
    }

    //Method to show all of the information of the item 
    public override ToolTipInformation getToolTipInformation()
    {
        // Tools leave out the damage line.
        if (isTool)
        {
            string name = GetName();

            List<string> weaponInformation = new List<string>();
            weaponInformation.Add("LvL: " + getLvL().ToString());
            weaponInformation.Add(extraStat.getStatsString());

            return new ToolTipInformation(name, weaponInformation, showDescription(), Rarity);
        }
        else
        {
            string name = GetName();

            List<string> weaponInformation = new List<string>();
            weaponInformation.Add("LvL: " + getLvL().ToString());
            weaponInformation.Add("Dmg: " + Dmg.ToString());
            weaponInformation.Add(extraStat.getStatsString());

            return new ToolTipInformation(name, weaponInformation, showDescription(), Rarity);

        }
    }

    private void SetTool(int LvL, int whichTool)
    {
        // Tools get rarity -1 for their extra stats.
        extraStat = new ItemExtraStat(-1, LvL);
        this.LvL = LvL;
        isTool = true;

        switch (whichTool)
        {
            // IDs of 12 or more return with isTool set but with the type and Availability left at
            // their defaults.
            default: return;
            case 9:
                itemType = Itemtype.Pickaxe;
                Availability = 12;
                break;
            case 10:
                itemType = Itemtype.Axe;
                Availability = 13;
                break;
            case 11:
                itemType = Itemtype.Hoe;
                Availability = 14;
                break;
        }
    }


    public void changeExtraStat(ItemExtraStat stats)
    {
        extraStat = stats;
    }

    public int GetDmg()
    {
        return Dmg;
    }
}
