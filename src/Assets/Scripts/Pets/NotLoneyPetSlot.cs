/*
 * Sells and activates the pet at PetShop index 5 for a fixed 10, spawning NotLonelyPetPf. It
 * changes no player stats and has no upgrades. Activation goes through InitLonelyPet, which calls
 * whichActivate so every other slot is deactivated. DeactivateThis destroys the pet but keeps the
 * slot bought, and OnInteract's first branch reactivates it. Only the bought and unlocked flags
 * are saved.
 */
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using TMPro;

public class NotLoneyPetSlot : UpgradeSlot, IResetable, ILoadSave, IPetSlot
{
    /// <summary>
    /// Fixed price that StandartStats and LoadData copy into price; no path changes it.
    /// </summary>
    private int PriceOfThis = 10;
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
        // Comes before the isLoaded check, so price is restored even when loaded flags are kept.
        price = PriceOfThis;
        if (isLoaded)
        {
            isLoaded = false;
            return;
        }
        bought = false;
        isUnlocked = false;
        ModifiableUpgradeText = "not feel lonely anymore for " + price;
    }
    protected override string UpgradeText()
    {
        return ModifiableUpgradeText;
    }

    protected override void OnInteract()
    {
        // Reactivating a bought slot bypasses base.OnInteract and canPurchase.
        if (bought && !isUnlocked)
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            InitLonelyPet();
            var cl = ColorAssets.Instance;
            TextFeedback.Instance.InitFeedback(0, "Activated Lonley Pet", gameObject, true, true, cl.UpgradedColor);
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
        // InitLonelyPet sets isUnlocked, so the next block runs in the same call as well; a
        // purchase always finishes with changeInteract and SetInteractable.
        if (!isUnlocked)
        {
            var c = ColorAssets.Instance;
            InitLonelyPet();
            TextFeedback.Instance.InitFeedback(0, "Activated Lonley Pet", gameObject, true, true, c.UpgradedColor);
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
        if (!isUnlocked) return;
        shiftMod = -1;
        // Reverses the changeInteract done by InitLonelyPet while the pet was active.
        ResetInteractable();
        isUnlocked = false;
        ModifiableUpgradeText = "Activate Lonley Pet";
        shop.petsOnPlayer.Remove(thisPet);
        Destroy(thisPet.gameObject);
    }

    private void InitLonelyPet()
    {
        if (!bought)
        {
            bought = true;
        }
        // 5 is this slot's index in PetShop.Awake, so whichActivate deactivates indexes 0 to 4.
        shop.whichActivate(5);
        thisPet = Instantiate(WeaponEquipAssets.Instance.NotLonelyPetPf, GameManager.instance.PetsContainer);
        shop.PetsOnPlayer(thisPet);
        ModifiableUpgradeText = "Already Activated!";
        isUnlocked = true;
        changeInteract();
    }

    public void ResetThis()
    {
        if (isUnlocked)
        {
            DeactivateThis();
        }
        StandartStats();
        // After StandartStats, restores the interaction state to its default.
        ResetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        isLoaded = true;
        price = PriceOfThis;
        isUnlocked = data.LonelyPetUnlocked;
        bought = data.LonelyPetBought;
        if (isUnlocked)
        {
            // Rebuilds the pet and deactivates other slots, so shop must already be set by
            // PetShop.Awake.
            InitLonelyPet();
            return;
        }
        if (bought)
        {
            ModifiableUpgradeText = "Activate Lonley Pet";
            return;
        }
        ModifiableUpgradeText = "not feel lonely anymore for " + price;
    }
    
    public void SaveData(ref DataToLoadSave data)
    {
        data.LonelyPetUnlocked = isUnlocked;
        data.LonelyPetBought = bought;
    }
}
