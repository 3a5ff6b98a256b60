/*
 * Sells and activates the AntiProjectile pet at PetShop index 3 for a fixed 2000, spawning
 * ProjectilePetPf. The first purchase also opens an AnimationUi introduction; reactivating a
 * bought slot does not. Activation calls whichActivate, deactivating every other slot, and
 * DeactivateThis destroys the pet while keeping the slot bought. Only the bought and unlocked
 * flags are saved.
 */
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using TMPro;

public class ProjectilePetSlot : UpgradeSlot, IResetable, ILoadSave, IPetSlot
{
    /// <summary>
    /// Fixed price copied into price by StandartStats and LoadData; never increased.
    /// </summary>
    private int PriceOfThis = 2000;
    private string ModifiableUpgradeText;
    private bool isUnlocked;
    private bool isLoaded;
    private Transform thisPet;
    private bool bought;
    private PetShop shop;

    protected override void Start()
    {
        shiftMod = -1;
        shiftModText = GameManager.instance.shiftModifiableText;
        StandartStats();
        slider = GameManager.instance.InteractESlider;
    }

    public void SetShop(PetShop shop)
    {
        this.shop = shop;
    }

    public void StandartStats()
    {
        // Set before the isLoaded check, so even a load-preserving call restores the price.
        price = PriceOfThis;
        if (isLoaded)
        {
            isLoaded = false;
            return;
        }
        bought = false;
        isUnlocked = false;
        ModifiableUpgradeText = "Unlock AntiProjectile Pet for " + price;
    }
    protected override string UpgradeText()
    {
        return ModifiableUpgradeText;
    }
    protected override void OnInteract()
    {
        // Reactivation bypasses base.OnInteract and canPurchase and skips the introduction panel.
        if (bought && !isUnlocked)
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            InitProjectilePet();
            var cl = ColorAssets.Instance;
            TextFeedback.Instance.InitFeedback(0, "Activated AntiProjectile Pet", gameObject, true, true, cl.UpgradedColor);
            SetInteractable();
            return;
        }
        base.OnInteract();
        if (!canPurchase) return;
        if (!isUnlocked)
        {
            // Pets[3] is the sprite PetShop.Start gives child 3, this slot's own position.
            AnimationUi.Instance.InitUi("ANTIPROJECTILE PET", "This Pet will listen to your command! Just press 'R' and the Pet will follor your commands!", EntitiesAssets.instance.Pets[3]);
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            var c = ColorAssets.Instance;
            InitProjectilePet();
            TextFeedback.Instance.InitFeedback(0, "Activated AntiProjectile Pet", gameObject, true, true, c.UpgradedColor);
        }
        // Runs right after an unlock in the same call, and also alone when a purchase is possible
        // on an active pet.
        if (isUnlocked)
        {
            changeInteract();
            SetInteractable();
        }
    }

    public void DeactivateThis()
    {
        if (!isUnlocked) return;
        isUnlocked = false;
        // Reverses the changeInteract applied by InitProjectilePet.
        ResetInteractable();
        shiftMod = -1;
        ModifiableUpgradeText = "Activate AntiProjectile Pet";
        shop.petsOnPlayer.Remove(thisPet);
        Destroy(thisPet.gameObject);
    }

    private void InitProjectilePet()
    {
        if (!bought)
        {
            bought = true;
        }
        // 3 is this slot's index in PetShop's child order, so only the other slots are
        // deactivated.
        shop.whichActivate(3);
        thisPet = Instantiate(WeaponEquipAssets.Instance.ProjectilePetPf, GameManager.instance.PetsContainer);
        shop.PetsOnPlayer(thisPet);
        isUnlocked = true;
        ModifiableUpgradeText = "Already Activated!";
        changeInteract();
    }

    public void ResetThis()
    {
        if (isUnlocked)
        {
            DeactivateThis();
        }
        StandartStats();
        // After StandartStats, puts the interaction state back to its default.
        ResetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        isLoaded = true;
        price = PriceOfThis;
        isUnlocked = data.ProjectilePetUnlocked;
        bought = data.ProjectilePetBought;
        if (isUnlocked)
        {
            // Rebuilds the pet and deactivates other slots; shop must be set before loading.
            InitProjectilePet();
            return;
        }
        if (bought)
        {
            ModifiableUpgradeText = "Activate AntiProjectile Pet";
            return;
        }
        ModifiableUpgradeText = "Unlock AntiProjectile Pet for " + price;
    }
    
    public void SaveData(ref DataToLoadSave data)
    {
        data.ProjectilePetBought = bought;
        data.ProjectilePetUnlocked = isUnlocked;
        
    }
}
