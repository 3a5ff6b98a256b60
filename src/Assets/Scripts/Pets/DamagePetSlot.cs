/*
 * Sells, activates and upgrades the Damage pet at PetShop index 0, which spawns DamagePetPf. The
 * first purchase spawns the pet and adds its base damage of 30 to PlayerStats; every later
 * purchase adds petDamageModifier and raises price by 2. initDmgPet runs PetShop.whichActivate, so
 * activating this pet deactivates all other slots. After deactivation the slot remains bought and
 * OnInteract's first branch brings the pet back. Numeric state round-trips through
 * DamagePetSlotData as price, damage, modifier and upgrade count, plus the two flags.
 */
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using TMPro;

public class DamagePetSlot : UpgradeSlot, IResetable, ILoadSave, IPetSlot
{
    private string ModifiableUpgradeText;
    private bool isUnlocked;
    private int petDamage;
    private int petDamageModifier;
    /// <summary>
    /// Marks state restored by LoadData so the following StandartStats returns early instead of
    /// resetting it, clearing the mark once.
    /// </summary>
    private bool isLoaded;
    private PetShop shop;
    private Transform thisPet;
    /// <summary>
    /// Survives DeactivateThis; it switches the text to "Activate Damage Pet" and sends the next
    /// interaction to the reactivation branch.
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
        price = 200;
        ModifiableUpgradeText = "Unlock Damage Pet for " + price;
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
        // Reactivation skips base.OnInteract and the canPurchase check, leaves price as it is and
        // does not call ChangePetDamage.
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
            TextFeedback.Instance.InitFeedback(0, "Activated Damage Pet", gameObject, true, true, cl.UpgradedColor);
            SetInteractable();
            return;
        }
        base.OnInteract();
        if (!canPurchase) return;
        // Incremented before either branch, so text built afterwards shows the next price.
        // Unlocking at 200 yields "for 202"; each upgrade then adds 2 to price and 2 to petDamage,
        // 30 to 32 on the first.
        price += 2;
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }
        var c = ColorAssets.Instance;
        // Must stay ahead of the !isUnlocked block; otherwise the unlock would set isUnlocked and
        // the same call would also apply an upgrade.
        if (isUnlocked)
        {
            TextFeedback.Instance.InitFeedback(0, "Pet Damage Upgraded", gameObject, true, true, c.UpgradedColor);
            upgradeCount++;
            ModifiableUpgradeText = "Upgrade Pet Damage by " + petDamageModifier + " for " + price;
            petDamage += petDamageModifier;
            PlayerStats.ChangePetDamage(petDamageModifier);
        }
        if (!isUnlocked)
        {
            initDmgPet();
            TextFeedback.Instance.InitFeedback(0, "Activated Damage Pet", gameObject, true, true, c.UpgradedColor);
            // Adds the full base damage once, at unlock; upgrades add only the modifier.
            PlayerStats.ChangePetDamage(petDamage);
        }
        SetInteractable();
    }

    public void DeactivateThis()
    {
        if (!isUnlocked) return;
        shiftMod = -1;
        isUnlocked = false;
        ModifiableUpgradeText = "Activate Damage Pet";
        shop.petsOnPlayer.Remove(thisPet);
        Destroy(thisPet.gameObject);
    }

    private void initDmgPet()
    {
        if (!bought)
        {
            bought = true;
        }
        // 0 matches this slot's position in PetShop.Awake, so whichActivate leaves this slot alone
        // and deactivates the rest.
        shop.whichActivate(0);
        thisPet = Instantiate(WeaponEquipAssets.Instance.DamagePetPf, GameManager.instance.PetsContainer);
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
        // Indexes follow SaveData's write order and need at least four entries.
        price = data.DamagePetSlotData[0];
        petDamage = data.DamagePetSlotData[1];
        petDamageModifier = data.DamagePetSlotData[2];
        upgradeCount = data.DamagePetSlotData[3];
        isUnlocked = data.damagePetSlotUnlocked;
        bought = data.damagePetSlotBought;
        data.DamagePetSlotData.Clear();
        if (isUnlocked)
        {
            // Rebuilding the pet calls whichActivate, so shop must be set first and other unlocked
            // slots are deactivated.
            initDmgPet();
            return;
        }
        shiftMod = -1;
        if (bought)
        {
            ModifiableUpgradeText = "Activate Damage Pet";
            return;
        }
        ModifiableUpgradeText = "Unlock Damage Pet for " + price;

    }
    
    public void SaveData(ref DataToLoadSave data)
    {
        // Clearing first keeps exactly four entries in the order LoadData expects.
        data.DamagePetSlotData.Clear();
        data.DamagePetSlotData.Add(price);
        data.DamagePetSlotData.Add(petDamage);
        data.DamagePetSlotData.Add(petDamageModifier);
        data.DamagePetSlotData.Add(upgradeCount);
        data.damagePetSlotBought = bought;
        data.damagePetSlotUnlocked = isUnlocked;
    }
}
