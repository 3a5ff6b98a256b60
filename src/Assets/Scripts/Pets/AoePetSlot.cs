/*
 * Sells, activates and upgrades the pet slot at PetShop index 4, which spawns the MultiDmgPetPf
 * prefab. The first purchase unlocks and spawns the pet and adds its whole base damage to
 * PlayerStats. Each later purchase adds petDamageModifier and raises the price by 2. Activating
 * calls PetShop.whichActivate, so every other slot is deactivated. A deactivated slot stays bought
 * and is reactivated through the first branch of OnInteract. Price, damage, modifier and upgrade
 * count persist in a four-entry list, alongside the bought and unlocked flags.
 */
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using TMPro;

public class AoePetSlot : UpgradeSlot, IResetable, ILoadSave, IPetSlot
{
    private string ModifiableUpgradeText;
    private bool isUnlocked;
    private int petDamage;
    private int petDamageModifier;
    /// <summary>
    /// Set by LoadData so the next StandartStats call keeps the loaded values instead of restoring
    /// defaults; that call also clears it.
    /// </summary>
    private bool isLoaded;
    private PetShop shop;
    private Transform thisPet;
    /// <summary>
    /// Stays true after DeactivateThis. It decides between the "Activate" and "Unlock" texts and
    /// sends OnInteract to the reactivation branch.
    /// </summary>
    private bool bought;

    public void SetShop(PetShop shop)
    {
        this.shop = shop;
    }

    protected override void Start()
    {
        shiftModText = GameManager.instance.shiftModifiableText;
        slider = GameManager.instance.InteractESlider;
        StandartStats();
    }

    public void StandartStats()
    {
        if (isLoaded)
        {
            isLoaded = false;
            return;
        }
        bought = false;
        shiftMod = -1;
        isUnlocked = false;
        price = 2000;
        ModifiableUpgradeText = "Unlock BigBoi Pet for " + price;
        petDamage = 30;
        petDamageModifier = 2;
        upgradeCount = 0;
    }

    protected override string UpgradeText()
    {
        return ModifiableUpgradeText;
    }

    protected override void OnInteract()
    {
        // Reactivation of a bought pet. It bypasses base.OnInteract and canPurchase, leaves price
        // unchanged and adds no damage to PlayerStats.
        if (bought && !isUnlocked)
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            initDmgPet();
            var cl = ColorAssets.Instance;
            TextFeedback.Instance.InitFeedback(0, "Activated BigBoi Pet", gameObject, true, true, cl.UpgradedColor);
            SetInteractable();
            return;
        }
        base.OnInteract();
        if (!canPurchase) return;
        // Raised before initDmgPet builds its text, so the shown price is already the next one.
        // Unlocking at 2000 shows "Upgrade Pet Damage by 2 for 2002"; the first upgrade then moves
        // price to 2004 and petDamage from 30 to 32.
        price += 2;
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }
        var c = ColorAssets.Instance;
        // Tested before the !isUnlocked block, so a purchase that unlocks in this call is not also
        // counted as an upgrade.
        if (isUnlocked)
        {
            TextFeedback.Instance.InitFeedback(0, "Pet Damage Upgraded", gameObject, true, true, c.UpgradedColor);
            upgradeCount++;
            ModifiableUpgradeText = "Upgrade Pet Damage by " + petDamageModifier + " for " + price;
            petDamage += petDamageModifier;
            // Adds only the step, because the base 30 was already added when the pet was unlocked.
            PlayerStats.ChangePetDamage(petDamageModifier);
        }
        if (!isUnlocked)
        {
            initDmgPet();
            TextFeedback.Instance.InitFeedback(0, "Activated BigBoi Pet", gameObject, true, true, c.UpgradedColor);
            PlayerStats.ChangePetDamage(petDamage);
        }
        SetInteractable();
    }

    public void DeactivateThis()
    {
        if (!isUnlocked) return;
        shiftMod = -1;
        isUnlocked = false;
        ModifiableUpgradeText = "Activate BigBoi Pet";
        shop.petsOnPlayer.Remove(thisPet);
        Destroy(thisPet.gameObject);
    }

    private void initDmgPet()
    {
        if (!bought)
        {
            bought = true;
        }
        // Index 4 is this slot's place in PetShop's child order, so whichActivate skips it and
        // deactivates every other slot.
        shop.whichActivate(4);
        // The new transform is kept so DeactivateThis can remove it from petsOnPlayer and destroy
        // it.
        thisPet = Instantiate(WeaponEquipAssets.Instance.MultiDmgPetPf, GameManager.instance.PetsContainer);
        shop.PetsOnPlayer(thisPet);
        ModifiableUpgradeText = "Upgrade Pet Damage by " + petDamageModifier + " for " + price;
        shiftMod = 10;
        isUnlocked = true;
    }

    public void ResetThis()
    {
        if (isUnlocked)
        {
            DeactivateThis();
        }
        StandartStats();
    }

    public void LoadData(DataToLoadSave data)
    {
        isLoaded = true;
        // Entries are read in the order SaveData writes them, so the list must hold at least four
        // values.
        price = data.mulitDamagePetSlotData[0];
        petDamage = data.mulitDamagePetSlotData[1];
        petDamageModifier = data.mulitDamagePetSlotData[2];
        upgradeCount = data.mulitDamagePetSlotData[3];
        isUnlocked = data.multiDmgPetUnlocked;
        bought = data.multiDmgPetBought;
        data.mulitDamagePetSlotData.Clear();
        if (isUnlocked)
        {
            // Runs initDmgPet, so shop must already be set; this also deactivates every other
            // slot, and an unlocked slot loaded later will deactivate this one.
            initDmgPet();
            return;
        }
        shiftMod = -1;
        if (bought)
        {
            ModifiableUpgradeText = "Activate BigBoi Pet";
            return;
        }
        ModifiableUpgradeText = "Unlock BigBoi Pet for " + price;

    }
    
    public void SaveData(ref DataToLoadSave data)
    {
        // Cleared first so the list holds exactly these four values, in the order LoadData reads
        // them back.
        data.mulitDamagePetSlotData.Clear();
        data.mulitDamagePetSlotData.Add(price);
        data.mulitDamagePetSlotData.Add(petDamage);
        data.mulitDamagePetSlotData.Add(petDamageModifier);
        data.mulitDamagePetSlotData.Add(upgradeCount);
        data.multiDmgPetBought = bought;
        data.multiDmgPetUnlocked = isUnlocked;
    }
}
