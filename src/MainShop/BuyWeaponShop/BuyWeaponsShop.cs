/*
 * Turns each child of this object into a BuyWeaponSlot and keeps the shared list of unlock flags.
 * Awake adds one false flag per child, and LoadData can replace that list. Start then configures
 * each child by its position from a fixed table of required level, weapon index, price, name,
 * description and sprite, and unlocks the slots whose flag is set. Slots write their own flag back
 * through thisShop and thisId, and SaveData hands the list to the save data.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class BuyWeaponsShop : MonoBehaviour, ILoadSave
{
    //This class sets the Upgrade slots of the buy weapon slots
    private List<UpgradeSlot> upgradeSlots = new();
    /// <summary>
    /// One flag per child, indexed by child position, which is also each slot's thisId.
    /// </summary>
    public List<bool> unlocked = new();

    private void Awake()
    {
        // Seeds one false per child, so Start can index unlocked[i] even when no save has been
        // loaded.
        foreach(Transform slot in transform)
        {
            this.unlocked.Add(false);
        }
    }
    private void Start()
    {
        // i is both the child position and the table key, so the child order in the hierarchy
        // decides which weapon each slot sells.
        int i = 0;
        foreach (Transform slot in transform)
        {
            //Manually set the upgrade slots for the buy weapon slots
            switch (i)
            {
                // In every case the throwaway Weapon is built with the slot's whichWeapon as its
                // third argument and only supplies the sprite for the slot and its renderer.
                case 0:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot slot_comp = slot.GetComponent<BuyWeaponSlot>();
                    this.upgradeSlots.Add(slot_comp);
                    slot_comp.thisShop = this;
                    slot_comp.thisId = i;
                    slot_comp.LvLNeeded = 2;
                    slot_comp.whichWeapon = 0;
                    slot_comp.SetStandartPrice(50);
                    slot_comp.WeaponType = "Fists";
                    slot_comp.WeaponDescription = "Ranged weapon, short range, can hit twice if positioned correctly";
                    Weapon FistsWeapon = new(1,1,0,0);
                    slot_comp.WeaponSprite = FistsWeapon.GetSprite();
                    // The child must already carry a SpriteRenderer, or this GetComponent returns
                    // null and the assignment fails.
                    slot_comp.GetComponent<SpriteRenderer>().sprite = FistsWeapon.GetSprite();
                    break;
                case 1:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot sword_comp = slot.GetComponent<BuyWeaponSlot>();
                    //Sets basic slot info
                    this.upgradeSlots.Add(sword_comp);
                    sword_comp.thisShop = this;
                    sword_comp.thisId = i;
                    // Level and price do not rise with position: the spear at position 3 needs
                    // level 10 for 500, while the bow at position 2 needs level 13 for 800.
                    sword_comp.LvLNeeded = 4;
                    sword_comp.whichWeapon = 2;
                    sword_comp.SetStandartPrice(200);
                    sword_comp.WeaponType = "Sword";
                    sword_comp.WeaponDescription = "Melee weapon, press 'shift' to see the range, fast but weak";
                    Weapon SwordWeapon = new(1,1,2,0);
                    sword_comp.WeaponSprite = SwordWeapon.GetSprite();
                    sword_comp.GetComponent<SpriteRenderer>().sprite = SwordWeapon.GetSprite();

                    break;
                case 2:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot bow_comp = slot.GetComponent<BuyWeaponSlot>();
                    this.upgradeSlots.Add(bow_comp);
                    bow_comp.thisShop = this;
                    bow_comp.thisId = i;
                    bow_comp.LvLNeeded = 13;
                    bow_comp.whichWeapon = 3;
                    bow_comp.SetStandartPrice(800);
                    bow_comp.WeaponType = "Bow";
                    bow_comp.WeaponDescription = "Ranged weapon, unlimited range, will stop if it hits a wall";
                    Weapon BowWeapon = new(1,1,3,0);
                    bow_comp.WeaponSprite = BowWeapon.GetSprite();
                    bow_comp.GetComponent<SpriteRenderer>().sprite = BowWeapon.GetSprite();
                    break;
                case 3:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot spear_comp = slot.GetComponent<BuyWeaponSlot>();
                    this.upgradeSlots.Add(spear_comp);
                    spear_comp.thisShop = this;
                    spear_comp.thisId = i;
                    spear_comp.LvLNeeded = 10;
                    spear_comp.whichWeapon = 4;
                    spear_comp.SetStandartPrice(500);
                    spear_comp.WeaponType = "Spear";
                    spear_comp.WeaponDescription = "Melee weapon, press 'shift' to see the range";
                    Weapon SpearWeapon = new(1,1,4,0);
                    spear_comp.WeaponSprite = SpearWeapon.GetSprite();
                    spear_comp.GetComponent<SpriteRenderer>().sprite = SpearWeapon.GetSprite();   
                    break;
                case 4:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot chuck_comp = slot.GetComponent<BuyWeaponSlot>();
                    this.upgradeSlots.Add(chuck_comp);
                    chuck_comp.thisShop = this;
                    chuck_comp.thisId = i;
                    chuck_comp.LvLNeeded = 20;
                    chuck_comp.whichWeapon = 5;
                    chuck_comp.SetStandartPrice(600);
                    chuck_comp.WeaponType = "NunChucks";
                    chuck_comp.WeaponDescription = "Melee weapon, press 'shift' to see the range, hold left click for maximum power";
                    Weapon NunChuckWeapon = new(1,1,5,0);
                    chuck_comp.WeaponSprite = NunChuckWeapon.GetSprite();
                    chuck_comp.GetComponent<SpriteRenderer>().sprite = NunChuckWeapon.GetSprite();
                    break;
                case 5:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot whip_comp = slot.GetComponent<BuyWeaponSlot>();
                    this.upgradeSlots.Add(whip_comp);
                    whip_comp.thisShop = this;
                    whip_comp.thisId = i;
                    whip_comp.LvLNeeded = 11;
                    whip_comp.whichWeapon = 6;
                    whip_comp.SetStandartPrice(1000);
                    whip_comp.WeaponType = "Whip";
                    whip_comp.WeaponDescription = "Melee weapon, press 'shift' to see the range";
                    Weapon WhipWeapon = new(1, 1, 6, 0);
                    whip_comp.WeaponSprite = WhipWeapon.GetSprite();
                    whip_comp.GetComponent<SpriteRenderer>().sprite = WhipWeapon.GetSprite();   
                    break;
                case 6:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot dagger_comp = slot.GetComponent<BuyWeaponSlot>();
                    this.upgradeSlots.Add(dagger_comp);
                    dagger_comp.thisShop = this;
                    dagger_comp.thisId = i;
                    dagger_comp.LvLNeeded = 24;
                    dagger_comp.whichWeapon = 7;
                    dagger_comp.SetStandartPrice(1500);
                    dagger_comp.WeaponType = "Dagger";
                    dagger_comp.WeaponDescription = "Melee weapon, press 'shift' to see the range, you are invincible as long as you dash";
                    Weapon DaggerWeapon = new(1,1,7,0);
                    dagger_comp.WeaponSprite = DaggerWeapon.GetSprite();
                    dagger_comp.GetComponent<SpriteRenderer>().sprite = DaggerWeapon.GetSprite();
                    break;
                case 7:
                    slot.AddComponent<BuyWeaponSlot>();
                    BuyWeaponSlot scythe_comp = slot.GetComponent<BuyWeaponSlot>();
                    this.upgradeSlots.Add(scythe_comp);
                    scythe_comp.thisShop = this;
                    scythe_comp.thisId = i;
                    scythe_comp.LvLNeeded = 30;
                    scythe_comp.whichWeapon = 8;
                    scythe_comp.SetStandartPrice(10000);
                    scythe_comp.WeaponType = "Scythe";
                    scythe_comp.WeaponDescription = "Melee weapon, press 'shift' to see the range, can hit 3 to 5 times while attacking";
                    Weapon ScytheWeapon = new(1, 1, 8, 0);
                    scythe_comp.WeaponSprite = ScytheWeapon.GetSprite();
                    scythe_comp.GetComponent<SpriteRenderer>().sprite = ScytheWeapon.GetSprite();
                    break;

                default:
                    // A ninth child (index 8 or more) has no table entry and stops Start with this
                    // exception.
                    throw new System.Exception("There is no "+i+"th Slot");

            }
            //Checks if the weapon was unlocked in a previous session
            if(unlocked[i]){
                slot.GetComponent<BuyWeaponSlot>().UnlockThisWeapon();
            }
            i++;
        }
    }

    public void LoadData(DataToLoadSave data)
    {
        // Saved flags are copied element by element, so the field keeps its own list object.
        unlocked.Clear();
        foreach(bool unlocked in data.unlocked){
            this.unlocked.Add(unlocked);
        }
        // The saved list is emptied after the copy.
        data.unlocked.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // Stores a reference to this list, not a copy, so later unlocks change what data holds
        // without another SaveData call.
        data.unlocked = this.unlocked;
    }
}
