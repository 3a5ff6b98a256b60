/*
 * Builds the Anima shop by attaching one upgrade type to each of its first six children in a fixed
 * order and keeps them in a list. LoadData and SaveData map list positions 0 to 5 to the six lists
 * FirstAnimaShop to SixthAnimaShop in DataToLoadSave, each holding the six values from
 * StatsForSaveLoad. LoadData only reaches slots after Start has filled the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.VisualScripting;

public class AnimaShop : MonoBehaviour, ILoadSave
{
    /// <summary>
    /// The order matches both the child order and the save field order, so changing one means
    /// changing all three.
    /// </summary>
    List<UpgradeSlotAnima> AnimaUpgradeSlots = new List<UpgradeSlotAnima>();
    private void Start()
    {
        int count = 0;
        foreach (Transform child in transform)
        {
            // Position decides the type: 0 damage, 1 health, 2 ability power, 3 start chest, 4
            // heal npc, 5 pet damage; the sprite index is the same position.
            switch (count)
            {
                case 0:
                    var dmgSlot = child.AddComponent<UpgradeAnimaDmgSlot>();
                    dmgSlot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SlotsAssets.Instance.animaSlotsSprite[count];
                    break;
                case 1:
                    var healthSlot = child.AddComponent<UpgradeAnimaHealthSlot>();
                    healthSlot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SlotsAssets.Instance.animaSlotsSprite[count];
                    break;
                case 2:
                    var AbilityPowerSlot = child.AddComponent<UpgradeAnimaAbilityPower>();
                    AbilityPowerSlot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SlotsAssets.Instance.animaSlotsSprite[count];
                    break;
                case 3:
                    var startChestSlot = child.AddComponent<UpgradeAnimaStartChest>();
                    startChestSlot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SlotsAssets.Instance.animaSlotsSprite[count];
                    break;
                case 4:
                    var healNpcSlot = child.AddComponent<UpgradeHealNpc>();
                    healNpcSlot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SlotsAssets.Instance.animaSlotsSprite[count];
                    break;
                case 5:
                    var PetDmgSlot = child.AddComponent<UpgradePermanentPetDmg>();
                    PetDmgSlot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = SlotsAssets.Instance.animaSlotsSprite[count];
                    break;
            }
            // The component just added is fetched through its base type, so the load and save
            // loops treat all slots alike.
            AnimaUpgradeSlots.Add(child.GetComponent<UpgradeSlotAnima>());
            count++;
        }
    }
    public void LoadData(DataToLoadSave data)
    {
        int count = 0;
        // Values given here before a slot's own Start keep Start from overwriting them with
        // defaults, through the loaded flag in UpgradeSlotAnima.
        foreach (UpgradeSlotAnima Slot in AnimaUpgradeSlots)
        {
            switch (count)
            {
                // Example: position 1, the health upgrade, reads SecondAnimaShop.
                case 0:
                    Slot.LoadStats(data.FirstAnimaShop);
                    break;
                case 1:
                    Slot.LoadStats(data.SecondAnimaShop);
                    break;
                case 2:
                    Slot.LoadStats(data.ThirdAnimaShop);
                    break;
                case 3:
                    Slot.LoadStats(data.FourthAnimaShop);
                    break;
                case 4:
                    Slot.LoadStats(data.FifthAnimaShop);
                    break;
                case 5:
                    Slot.LoadStats(data.SixthAnimaShop);
                    break;
            }
            count++;
        }
    }
    public void SaveData(ref DataToLoadSave data)
    {
        int count = 0;
        // Each save field gets a fresh list in the order LvLNeeded, extraStat, StatUpgrade, price,
        // upgradeCount, upgradedPriceAmount.
        foreach (UpgradeSlotAnima Slot in AnimaUpgradeSlots)
        {
            switch (count)
            {
                case 0:
                    data.FirstAnimaShop = Slot.StatsForSaveLoad();
                    break;
                case 1:
                    data.SecondAnimaShop = Slot.StatsForSaveLoad();
                    break;
                case 2:
                    data.ThirdAnimaShop = Slot.StatsForSaveLoad();
                    break;
                case 3:
                    data.FourthAnimaShop = Slot.StatsForSaveLoad();
                    break;
                case 4:
                    data.FifthAnimaShop = Slot.StatsForSaveLoad();
                    break;
                case 5:
                    data.SixthAnimaShop = Slot.StatsForSaveLoad();
                    break;
            }
            count++;
        }
    }
}
