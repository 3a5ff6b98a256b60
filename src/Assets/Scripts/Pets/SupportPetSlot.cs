/*
 * Sells and activates the Support pet at PetShop index 2 for a fixed 1500, spawning SupportPetPf.
 * Activation calls whichActivate, so every other slot is deactivated. DeactivateThis stops the
 * pet's buffs before destroying it and keeps the slot bought for reactivation through OnInteract's
 * first branch. Besides its own bought and unlocked flags, the slot forwards save and load data to
 * the spawned SupportPet so that pet's state persists.
 */
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using TMPro;

public class SupportPetSlot : UpgradeSlot, IResetable, ILoadSave, IPetSlot
{
    /// <summary>
    /// Fixed price that StandartStats and LoadData assign; never raised.
    /// </summary>
    private int PriceOfThis = 1500;
    [SerializeField] private Transform myPosition;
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
        // Before the isLoaded check, so price is restored even when loaded flags are kept.
        price = PriceOfThis;
        if (isLoaded)
        {
            isLoaded = false;
            return;
        }
        bought = false;
        isUnlocked = false;
        ModifiableUpgradeText = "Unlock Support Pet for " + price;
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
            InitSupportPet();
            var cl = ColorAssets.Instance;
            TextFeedback.Instance.InitFeedback(0, "Activated Support Pet", gameObject, true, true, cl.UpgradedColor);
            SetInteractable();
            return;
        }
        base.OnInteract();
        if (!canPurchase) return;
        if (!isUnlocked)
        {
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            var c = ColorAssets.Instance;
            InitSupportPet();
            TextFeedback.Instance.InitFeedback(0, "Activated Support Pet", gameObject, true, true, c.UpgradedColor);
        }
        // Also runs immediately after an unlock in this call, since InitSupportPet sets
        // isUnlocked.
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
        ResetInteractable();
        isUnlocked = false;
        shiftMod = -1;
        ModifiableUpgradeText = "Activate Support Pet";
        // Stops buffs before Destroy, while the SupportPet component is still reachable.
        thisPet.GetComponent<SupportPet>().StopBuffs();
        shop.petsOnPlayer.Remove(thisPet);
        Destroy(thisPet.gameObject);
    }

    private void InitSupportPet()
    {
        if (!bought)
        {
            bought = true;
        }
        // 2 is this slot's position in PetShop.Awake, so whichActivate deactivates the other
        // slots.
        shop.whichActivate(2);
        thisPet = Instantiate(WeaponEquipAssets.Instance.SupportPetPf, GameManager.instance.PetsContainer);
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
        // After StandartStats, resets the interaction state that changeInteract altered while
        // active.
        ResetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        isLoaded = true;
        price = PriceOfThis;
        isUnlocked = data.SupportPetUnlocked;
        bought = data.SupportPetBought;
        if (isUnlocked)
        {
            InitSupportPet();
            // Needs the pet created by InitSupportPet on the previous line, so it runs only for an
            // unlocked slot.
            thisPet.GetComponent<SupportPet>().LoadData(data);
            return;
        }
        if (bought)
        {
            ModifiableUpgradeText = "Activate Support Pet";
            return;
        }
        ModifiableUpgradeText = "Unlock Support Pet for " + price;
    }
    
    public void SaveData(ref DataToLoadSave data)
    {
        // Unity's overloaded comparison also treats a destroyed pet as null, so a deactivated
        // pet's state is not written.
        if (thisPet != null)
        {
            thisPet.GetComponent<SupportPet>().SaveData(ref data);
        }

        data.SupportPetBought = bought;
        data.SupportPetUnlocked = isUnlocked;
        
    }
}
