/*
 * Sells and activates the Luck pet at PetShop index 1 for a fixed 1000, with no further upgrades.
 * InitLuckPet spawns LuckPetPf, adds 20 to the player's luck percent and, through whichActivate,
 * deactivates every other slot. DeactivateThis subtracts the 20 and destroys the pet but leaves
 * the slot bought, so OnInteract's first branch can reactivate it. Only the bought and unlocked
 * flags are saved; price is always reset from PriceOfThis.
 */
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using TMPro;

public class LuckPetSlot : UpgradeSlot, IResetable, ILoadSave, IPetSlot
{
    /// <summary>
    /// Source for price in StandartStats and LoadData; this slot never raises it.
    /// </summary>
    private int PriceOfThis = 1000;
    private string ModifiableUpgradeText;
    private bool isUnlocked;
    private bool isLoaded;
    private PetShop shop;
    private Transform thisPet;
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
        shiftMod = -1;
    }

    public void StandartStats()
    {
        // Placed before the isLoaded check, so price returns to PriceOfThis even when loaded flags
        // are kept.
        price = PriceOfThis;
        if (isLoaded)
        {
            isLoaded = false;
            return;
        }
        bought = false;
        isUnlocked = false;
        ModifiableUpgradeText = "Unlock Luck Pet (20 % Luck) for " + price;
    }
    protected override string UpgradeText()
    {
        return ModifiableUpgradeText;
    }

    protected override void OnInteract()
    {
        // Reactivation bypasses base.OnInteract and canPurchase but still adds the 20 % luck
        // through InitLuckPet.
        if (bought && !isUnlocked)
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            InitLuckPet();
            var cl = ColorAssets.Instance;
            TextFeedback.Instance.InitFeedback(0, "Activated Luck Pet", gameObject, true, true, cl.UpgradedColor);
            SetInteractable();
            return;
        }
        base.OnInteract();
        if (!canPurchase) return;
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }
        // This block sets isUnlocked, so the following isUnlocked block also runs in the same
        // call. A successful purchase therefore ends in changeInteract and SetInteractable, with
        // changeInteract already called once inside InitLuckPet.
        if (!isUnlocked)
        {
            var c = ColorAssets.Instance;
            InitLuckPet();
            TextFeedback.Instance.InitFeedback(0, "Activated Luck Pet", gameObject, true, true, c.UpgradedColor);
        }
        if (isUnlocked)
        {
            changeInteract();
            SetInteractable();
            return;
        }
        SetInteractable();

    }

    public void DeactivateThis()
    {
        // The early return keeps each -20 matched by an earlier +20 from InitLuckPet; a repeated
        // call cannot subtract twice.
        if (!isUnlocked) return;
        shiftMod = -1;
        ResetInteractable();
        isUnlocked = false;
        GameManager.instance.Player.GetComponent<PlayerStats>().ChangeLuckPercent(-20);
        ModifiableUpgradeText = "Activate Luck Pet";
        shop.petsOnPlayer.Remove(thisPet);
        Destroy(thisPet.gameObject);
    }

    private void InitLuckPet()
    {
        if (!bought)
        {
            bought = true;
        }
        // 1 is this slot's index in PetShop's child order, so only the other slots are
        // deactivated.
        shop.whichActivate(1);
        thisPet = Instantiate(WeaponEquipAssets.Instance.LuckPetPf, GameManager.instance.PetsContainer);
        shop.PetsOnPlayer(thisPet);
        ModifiableUpgradeText = "Already Activated!";
        isUnlocked = true;
        GameManager.instance.Player.GetComponent<PlayerStats>().ChangeLuckPercent(20);
        changeInteract();
    }

    public void ResetThis()
    {
        if (isUnlocked)
        {
            DeactivateThis();
        }
        StandartStats();
        // Runs after StandartStats, undoing the changeInteract applied when the pet was active.
        ResetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        isLoaded = true;
        price = PriceOfThis;
        isUnlocked = data.LuckPetUnlocked;
        bought = data.LuckPetBought;
        if (isUnlocked)
        {
            // InitLuckPet adds the 20 % luck again and deactivates other slots, so shop must be
            // set before loading.
            InitLuckPet();
            return;
        }
        if (bought)
        {
            ModifiableUpgradeText = "Activate Luck Pet";
            return;
        }
        ModifiableUpgradeText = "Unlock Luck Pet (20 % Luck) for " + price;
    }
    
    public void SaveData(ref DataToLoadSave data)
    {
        data.LuckPetUnlocked = isUnlocked;
        data.LuckPetBought = bought;
    }
}
