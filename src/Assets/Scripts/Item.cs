/*
 * Describes one serializable inventory item: an Itemtype tag plus a few integer fields whose
 * meaning depends on the type. For example, Availability selects the weapon kind for Weapon items,
 * and LvL holds the slot count for ChestMod items or the tier for SkullKey items. SetItem sets up
 * a new item, rolling rarity and level for chest modifications and creating an ItemExtraStat for
 * stat holders. The display methods GetName, GetSprite, showDescription, WeaponAbilityToolTip and
 * getToolTipInformation all switch on the same fields. getToolTipInformation calls GetName and
 * showDescription, so a type or weapon code that GetName does not handle makes the tooltip throw
 * as well.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System;

/// <summary>
/// Only fields marked DataMember are serialized; Price is private but is still included because it
/// carries the attribute.
/// </summary>
[DataContract]
public class Item 
{
    /// <summary>
    /// None is an alias with the same underlying value as ItemNull, so a comparison against either
    /// matches the same items. Neither GetName nor GetSprite has a case for ItemNull, Reward,
    /// Clothing, Seed, GoldCoin, ChestBuff or Dynamite, so calling either of them on those types
    /// throws.
    /// </summary>
    public enum Itemtype { ItemNull, Wed, Exp, Head, ChestPlate, Weapon,Lootbag,Healthpot,Recipe,Stone,Iron,Purpur,GoldOre,Emerald,Rawmeat,Cookedmeat,DamagePotion,ShieldPotion, PotionOfChanging, Potion3, Emptybottle, Wood, Mirror, Bone, BlueHerb, RedHerb, YellowHerb, OrangeHerb, 
        Pickaxe, Axe, Hoe, CraftingTableRepairHammer, RitualKey, BlueKey, GreenKey, YellowKey, RedKey, Hammer, ExtraStatsHolder,AnimaCrystal, AnimaPile, ChestMod, SkullKey, Reward, Clothing, Seed, GoldCoin, ChestBuff, Dynamite, None = ItemNull
        
    }

    /// <summary>
    /// A freshly constructed item starts at -1, but SetItem resets this to 0. SetItem then raises
    /// it to 1 through 4 for a ChestMod or 0 through 3 for an ExtraStatsHolder; the ChestMod
    /// tooltip passes it on as its trailing value.
    /// </summary>
    [DataMember] public int Rarity = -1;
    /// <summary>
    /// Created only by SetItem for ExtraStatsHolder items, yet the ExtraStatsHolder tooltip reads
    /// it. An item that gets that type any other way has no stat object here.
    /// </summary>
    [DataMember] public ItemExtraStat extraStat;
    [DataMember]
    private int Price;

    [DataMember] public Itemtype itemType;
    /// <summary>
    /// For Weapon items this is the weapon kind code, 3 through 11, read by GetName, GetSprite,
    /// showDescription and WeaponAbilityToolTip. SetItem resets it to 0, so a value assigned before
    /// SetItem is lost.
    /// </summary>
    [DataMember]
    public int Availability = 0;
    [DataMember]
    public int LootBagLvl = 0;
    /// <summary>
    /// Meaning depends on the type: the displayed level for Lootbag, the tier 0 to 3 for SkullKey,
    /// and the slot count for ChestMod. SetItem writes it only for ChestMod items and otherwise
    /// leaves the previous value.
    /// </summary>
    [DataMember] public int LvL = 0;

    public int getLvL()
    {
        return LvL;
    }

    /// <summary>
    /// Builds the tooltip from the name, a list of detail lines, the description and a trailing
    /// integer chosen per type. That integer is 4 for Lootbag, LvL for SkullKey, Rarity for
    /// ChestMod and -1 for every other type. The method is virtual, so a subclass can replace the
    /// whole layout.
    /// </summary>
    public virtual ToolTipInformation getToolTipInformation()
    {
        switch (this.itemType)
        {
            case Itemtype.Lootbag:
                return new ToolTipInformation(GetName(), new List<string>(){ "LvL: "+getLvL()}, showDescription(),4);
            case Itemtype.SkullKey:
                string text = "";
                // SkullKey levels 0 to 3 map to ordinal words, and any other LvL throws, so such a
                // key cannot show a tooltip. Example: LvL 1 produces the detail line 'LvL:
                // SECOND'.
                switch (getLvL())
                {
                    case 0:
                        text = "FIRST";
                        break;
                    case 1:
                        text = "SECOND";
                        break;
                    case 2:
                        text = "THIRD";
                        break;
                    case 3:
                        text = "FOURTH (COMING SOON...)";
                        break;
                    default:
                        throw new Exception("This Skull key cannot Exist!");
                }
                return new ToolTipInformation(GetName(),
                    new List<string>()
                    {
                        "LvL: "+text
                    },
                    showDescription(), getLvL()
                    );
            // getStatsString returns an empty string when the stat roll produced nothing, which
            // leaves a single empty detail line.
            case Itemtype.ExtraStatsHolder:
                return new ToolTipInformation(GetName(), new List<string>()
                {
                    extraStat.getStatsString()
                }, showDescription(),-1);
            // Case label order does not affect matching in C#, so ChestMod still reaches its own
            // branch even though it is written after default.
            default:
            {
                return new ToolTipInformation(GetName(), new List<string>(), showDescription(),-1);
            }
            // Example: a ChestMod with LvL 7 and Rarity 2 shows '+ 7 slots' and passes 2 as the
            // trailing value.
            case Itemtype.ChestMod:
                return new ToolTipInformation(GetName(), new List<string>()
                {
                    $"+ {LvL} slots"
                }, showDescription(),Rarity);
        }
    }

    /// <summary>
    /// Returns the weapon's ability text as the first string and its passive as the second, keyed
    /// by the same Availability codes as GetName. Codes outside 3 to 11 give two empty strings
    /// instead of throwing, and the item type is not checked.
    /// </summary>
    public Tuple<string,string> WeaponAbilityToolTip()
    {
        switch (this.Availability)
        {
            case 3:
                return new Tuple<string,string>("Enhance your next attack, extending its range and pulling every enemy hit towards you", "Passive: Puts one stack of 'Fatigue' debuff on the enemy");
            case 4:
                return new Tuple<string,string>("Fire a comet on the mouse position","Passive: +20% Damage on ever ability power scaled damage source");
            case 5:
                return new Tuple<string,string>("Spinns the sword around the player dealing damage per Second","Passive: +20% Movement speed");
            case 6:
                return new Tuple<string,string>("Shoots three arrows that pierce through any enemies hit", "Passive: Increased drop chance on any Animal found in the open world");
            case 7:
                return new Tuple<string,string>("Runs into the direction of the mouse piercing any enemy hit", "Passive: When you hit a wall you Spin your spear around dealing damage around you");
            case 8:
                return new Tuple<string,string>("Throws your nunchucks pulling any enemy hit towards it", "Passive: Max Attack Speed");
            case 9:
                return new Tuple<string,string>("Place a fire line that will go into the direction of the mouse if an enemy steps on it, it will get the 'Fire' debuff",  "Passive: Double dmg against enemies with a fire debuff");
            case 10:
                return new Tuple<string,string>("Pulls out any daggers left behind dealing dmg to each enemy affected by a 'bleed' debuff",  "Passive: Puts a 'bleed' debuff on any enemy hit");
            case 11:
                return new Tuple<string,string>("Enhance your next attack, getting 100% additional life steal on each hit, and puts 'the death' debuff on each enemy", "Passive: For each enemy that dies with the 'the death' debuff you will get a skeleton companion");
            default:
                return new Tuple<string,string>("","");
        }
         
    }

    /// <summary>
    /// Tests the type against each branch in turn and returns the first matching text. Weapons
    /// switch on Availability, and types without a branch, such as ores, herbs and meat other than
    /// cooked, return an empty string.
    /// </summary>
    public string showDescription()
    {
        if (this.itemType == Itemtype.SkullKey)
            return "Can be used to open a door to a World Dungeon!";
        if (this.itemType == Itemtype.ChestMod)
            return "Can be put into the personal player chest for extra slots";
        if (this.itemType == Itemtype.ExtraStatsHolder)
            return "Can be used at the Eestab shop to insert these stats on any equipment or weapon";
        if (this.itemType == Itemtype.PotionOfChanging)
            return "Use this Potion to reroll portals that are spawned after completing a dungeon";
        if (this.itemType == Itemtype.Hammer)
            return "Used to smash some skulls";
        if (this.itemType == Itemtype.RitualKey)
            return "Lets you get into a ritual once";
        if (
            this.itemType == Itemtype.BlueKey ||
            this.itemType == Itemtype.GreenKey ||
            this.itemType == Itemtype.YellowKey ||
            this.itemType == Itemtype.RedKey
        )
            return "probably opens a door!";
        if (this.itemType == Itemtype.Mirror)
            return "Use to Cleanse all Stun effects!";
        if (this.itemType == Itemtype.CraftingTableRepairHammer)
            return "Right click to repair the crafting table in your cave!";
        if (this.itemType == Itemtype.Healthpot)
            return "Right click to restore 50 % health.";
        if (this.itemType == Itemtype.DamagePotion)
            return "Right click to get 100% damage for 30 seconds.";
        if (this.itemType == Itemtype.ShieldPotion)
            return "Right click to get 25% of your health as a shield.";
        if (this.itemType == Itemtype.Cookedmeat)
            return "Right click to restore 25 % health.";
        if (this.itemType == Itemtype.Lootbag)
            return "Right click to open! (Advise: open it in town!)";
        if (this.itemType == Itemtype.AnimaCrystal)
            return "Right click to get 10 Anima";
        if (this.itemType == Itemtype.AnimaPile)
            return "Right click to get 100 Anima";
        if (this.itemType == Itemtype.Weapon)
        {
            switch (this.Availability)
            {
                case 3:
                    return "This will enhance your fist use it to punch foes!";
                case 4:
                    return "This is the first magical weapon in Wedontos use it with care!";
                case 5:
                    return "One of the great swords of Wedontos!"; 
                case 6:
                    return
                        "This bow was used for hunting, but since the dark side opened";
                case 7:
                    return
                        "With this spear you can even reach the banana that was stuck on top of the church";
                case 8:
                    return
                        "they feel like.. something else, something that would suck up dirt...";
                case 9:
                    return "Chachooooo";
                case 10:
                    return
                        "Stab enemies from behind";
                case 11:
                    return
                        "Wanted to be the death? for only 3.99$ you can cosplay him";
                // Any Availability outside 3 to 11 lands here, so a weapon with code 0 gets this
                // gathering text while GetName and GetSprite throw for it.
                default:
                    return "Used to gather various resources from the overworld";
            }
        }

        return "";
    }

    /// <summary>
    /// SetItem resets the price to 0, so a price set before SetItem is lost.
    /// </summary>
    public void SetPrice(int price)
    {
        this.Price = price;
    }

    public int GetPrice()
    {
        return this.Price;
    }


    /// <summary>
    /// Re-initialises the item as the given type. It clears Price, Availability and Rarity, changes
    /// LvL only for ChestMod, and rolls the type-specific data before storing the type. The
    /// branches test the parameter, not the field, so storing the type last does not affect them.
    /// </summary>
    public void SetItem(Itemtype itemType)
    {
        this.Price = 0;
        this.Availability = 0;
        this.Rarity = 0;
        
        if (itemType == Itemtype.ChestMod)
        {
            // With int arguments UnityEngine.Random.Range excludes the maximum, so r is 0 to 99
            // and the default LvL is 1 or 2.
            var r = UnityEngine.Random.Range(0, 100);
            LvL = UnityEngine.Random.Range(1, 3);
            // The checks are not exclusive: each passing threshold overwrites the previous rarity
            // and draws a fresh LvL. The resulting bands are r 0–50 Rarity 0, 51–65 Rarity 1 with
            // LvL 3–4, 66–80 Rarity 2 with LvL 5–9, 81–95 Rarity 3 with LvL 10–14, and 96–99
            // Rarity 4 with LvL 16. Example: r = 70 passes the first two checks and ends as Rarity
            // 2 with LvL 5 to 9.
            if (r > 50)
            {
                Rarity = 1;
                LvL = UnityEngine.Random.Range(3, 5);
            }
            if (r > 65)
            {
                Rarity = 2; 
                LvL = UnityEngine.Random.Range(5, 10);
            }
            if (r > 80)
            {
                Rarity = 3;
                LvL = UnityEngine.Random.Range(10, 15);
            }
            if (r > 95)
            {
                Rarity = 4;
                LvL = 16;
            }
        }
        if (itemType == Itemtype.ExtraStatsHolder)
        {
            // Rarity here is 0 to 3, never 4. The stat roll is scaled by the dungeon level that
            // EnemyManager reports at the moment the item is set.
            Rarity = UnityEngine.Random.Range(0, 4);
            this.extraStat = new ItemExtraStat(Rarity, EnemyManager.Instance.getDungeonLvL());
        }
        this.itemType = itemType;
    }

    /// <summary>
    /// Fetches the sprite from the ItemAssets singleton. Weapons choose by Availability and throw
    /// for codes outside 3 to 11; types without a case leave the switch and reach the final throw.
    /// </summary>
    public Sprite GetSprite()
    {
        switch (this.itemType)
        {
            case Itemtype.Wed:
                return ItemAssets.Instance.CoinSprite;
            case Itemtype.Exp:
                return ItemAssets.Instance.ExpSprite;
            case Itemtype.Head:
                return ItemAssets.Instance.HeadSprite;
            case Itemtype.ChestPlate:
                return ItemAssets.Instance.ChestPlateSprite;
            case Itemtype.Weapon:
                switch (this.Availability)
                {
                    case 3:
                        return ItemAssets.Instance.HandWeaponSprite;
                    case 4:
                        return ItemAssets.Instance.StaffWeaponSprite;
                    case 5:
                        return ItemAssets.Instance.SwordWeaponSprite;
                    case 6:
                        return ItemAssets.Instance.BowWeaponSprite;
                    case 7:
                        return ItemAssets.Instance.SpearWeaponSprite;
                    case 8:
                        return ItemAssets.Instance.NunChucksWeaponSprite;
                    case 9:
                        return ItemAssets.Instance.WhipWeaponSprite;
                    case 10:
                        return ItemAssets.Instance.DaggerWeaponSprite;
                    case 11:
                        return ItemAssets.Instance.ScytheWeaponSprite;
                    default:
                        throw new Exception("Check what went wrong!");
                }
            case Itemtype.Lootbag:
                return ItemAssets.Instance.LootBag;
            case Itemtype.Healthpot:
                return ItemAssets.Instance.RedPotion;
            case Itemtype.Recipe:
                return ItemAssets.Instance.Recipe;
            case Itemtype.Stone:
                return ItemAssets.Instance.Stone; 
            case Itemtype.Iron:
                return ItemAssets.Instance.Iron;
            case Itemtype.Purpur:
                return ItemAssets.Instance.Purpur;
            case Itemtype.GoldOre:
                return ItemAssets.Instance.GoldOre;
            case Itemtype.Emerald:
                return ItemAssets.Instance.Emerald;
            case Itemtype.Rawmeat:
                return ItemAssets.Instance.Rawmeat;
            case Itemtype.Cookedmeat:
                return ItemAssets.Instance.Cookedmeat;
            case Itemtype.DamagePotion:
                return ItemAssets.Instance.BluePotion;
            case Itemtype.ShieldPotion:
                return ItemAssets.Instance.GreenPotion;
            case Itemtype.PotionOfChanging:
                return ItemAssets.Instance.YellowPotion;
            case Itemtype.Potion3:
                return ItemAssets.Instance.OrangePotion;
            case Itemtype.Emptybottle:
                return ItemAssets.Instance.Emptybottle;
            case Itemtype.Wood:
                return ItemAssets.Instance.Wood;
            case Itemtype.Mirror:
                return ItemAssets.Instance.Mirror;
            case Itemtype.Bone:
                return ItemAssets.Instance.Bone;
            case Itemtype.BlueHerb:
                return ItemAssets.Instance.BlueHerb;
            case Itemtype.RedHerb:
                return ItemAssets.Instance.RedHerb;
            case Itemtype.YellowHerb:
                return ItemAssets.Instance.YellowHerb;
            case Itemtype.OrangeHerb:
                return ItemAssets.Instance.OrangeHerb;
            case Itemtype.Pickaxe:
                return ItemAssets.Instance.Pickaxe;
            case Itemtype.Axe:
                return ItemAssets.Instance.Axe;
            case Itemtype.Hoe:
                return ItemAssets.Instance.Hoe;
            case Itemtype.CraftingTableRepairHammer:
                return ItemAssets.Instance.CraftingTableRepairHammer;
            case Itemtype.RitualKey:
                return ItemAssets.Instance.GrayKey;
            case Itemtype.BlueKey:
                return ItemAssets.Instance.BlueKey;
            case Itemtype.RedKey:
                return ItemAssets.Instance.RedKey;
            case Itemtype.GreenKey:
                return ItemAssets.Instance.GreenKey;
            case Itemtype.YellowKey:
                return ItemAssets.Instance.YellowKey;
            case Itemtype.Hammer:
                return ItemAssets.Instance.Hammer;
            // Stat holders reuse the Recipe sprite.
            case Itemtype.ExtraStatsHolder:
                return ItemAssets.Instance.Recipe;
            case Itemtype.AnimaCrystal:
                return ItemAssets.Instance.AnimaCrystal;
            case Itemtype.AnimaPile:
                return ItemAssets.Instance.AnimaPile;
            case Itemtype.ChestMod:
                return ItemAssets.Instance.ItemChestClosed;
            case Itemtype.SkullKey:
                return ItemAssets.Instance.SkullKey;
        }

        throw new Exception("ItemType is not viable! Check it again, or add the Type"+this.itemType.ToString());
    }


    /// <summary>
    /// Maps the type to its display name, naming weapons by Availability. An unknown weapon code or
    /// a type without a case throws instead of returning a default, and every tooltip depends on
    /// this call.
    /// </summary>
    public string GetName()
    {
        string name = "";
        switch (this.itemType)
        {
            case Itemtype.Wed:
                name = "Wed";
                break;
            case Itemtype.Exp:
                name = "Exp";
                break;
            case Itemtype.Head:
                name = "Head";
                break;
            case Itemtype.ChestPlate:
                name = "ChestPlate";
                break;
            case Itemtype.Weapon:
            {
                switch (Availability)
                {
                    case 3:
                        name = "Handweapon";
                        break;
                    case 4:
                        name = "Staff";
                        break;
                    case 5:
                        name = "Sword";
                        break;
                    case 6:
                        name = "Bow";
                        break;
                    case 7:
                        name = "Spear";
                        break;
                    case 8:
                        name = "Nunchucks";
                        break;
                    case 9:
                        name = "Whip";
                        break; 
                    case 10:
                        name = "Dagger";
                        break;
                    case 11:
                        name = "Scythe";
                        break;
                    default:
                        throw new Exception("Check what went wrong!");
                }

                break;
            }
            case Itemtype.Lootbag:
                name = "Lootbag";
                break;
            case Itemtype.Healthpot:
                name = "Healthpot";
                break;
            case Itemtype.Recipe:
                name = "Recipe";
                break;
            case Itemtype.Stone:
                name = "Stone";
                break;
            case Itemtype.Iron:
                name = "Iron";
                break;
            case Itemtype.Purpur:
                name = "Purpur";
                break;
            case Itemtype.GoldOre:
                name = "GoldOre";
                break;
            case Itemtype.Emerald:
                name = "Emerald";
                break;
            case Itemtype.Rawmeat:
                name = "Rawmeat";
                break;
            case Itemtype.Cookedmeat:
                name = "Cooked meat";
                break;
            case Itemtype.DamagePotion:
                name = "Damage Potion";
                break;
            case Itemtype.ShieldPotion:
                name = "Shield Potion";
                break;
            case Itemtype.PotionOfChanging:
                name = "PotionOfChange";
                break;
            case Itemtype.Potion3:
                name = "Potion3";
                break;
            case Itemtype.Emptybottle:
                name = "Empty bottle";
                break;
            case Itemtype.Wood:
                name = "Wood";
                break;
            case Itemtype.Mirror:
                name = "Mirror";
                break;
            case Itemtype.Bone:
                name = "Bone";
                break;
            case Itemtype.BlueHerb:
                name = "Blue Herb";
                break;
            case Itemtype.RedHerb:
                name = "RedHerb";
                break;
            case Itemtype.YellowHerb:
                name = "Yellow Herb";
                break;
            case Itemtype.OrangeHerb:
                name = "Orange Herb";
                break;
            case Itemtype.Pickaxe:
                name = "Pickaxe";
                break;
            case Itemtype.Axe:
                name = "Axe";
                break;
            case Itemtype.Hoe:
                name = "Hoe";
                break;
            case Itemtype.CraftingTableRepairHammer:
                name = "repair hammer";
                break;
            case Itemtype.RitualKey:
                name = "Ritual key";
                break;
            case Itemtype.YellowKey:
                name = "Yellow key";
                break;
            case Itemtype.RedKey:
                name = "Red key";
                break;
            case Itemtype.GreenKey:
                name = "Green key";
                break;
            case Itemtype.BlueKey:
                name = "Blue key";
                break;
            case Itemtype.ExtraStatsHolder:
                name = "Effect";
                break;
            case Itemtype.AnimaCrystal:
                name = "Anima Crystal";
                break;
            case Itemtype.AnimaPile:
                name = "Anima Pile";
                break;
            case Itemtype.Hammer:
                name = "Hammer";
                break;
            case Itemtype.ChestMod:
                name = "Chest Modification";
                break;
            case Itemtype.SkullKey:
                name = "Skull Key";
                break;
            default:
                throw new Exception("ItemType is not viable! Check it again, or add the Type: " + this.itemType.ToString());
        }

        return name;
    }
}
