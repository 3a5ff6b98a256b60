/*
 * Runs one shop slot for an ability. SetAbility binds the slot to an ability, its index and its
 * shop, and a delayed coroutine then initialises the concrete ability and reads its name and
 * description. Each interaction either unlocks the ability, reactivates it, or buys an upgrade
 * that raises the price, and the prompt text is rebuilt to match. The index whichAbility chooses
 * the ability type, its sprite and which of six save blocks in DataToLoadSave is read or written.
 * The loaded flag coordinates LoadData with Start and the coroutine so restored values are not
 * reset to defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AbilitySlot : UpgradeSlot, ILoadSave
{
    /// <summary>
    /// Prompt text handed to the interaction UI through UpgradeText; rebuilt after every state
    /// change.
    /// </summary>
    private string ModifiableUpgradeText;
    public Ability abilityInThisSlot;
    private bool isUnlocked = false;
    /// <summary>
    /// Index 0 to 5; chooses the concrete ability type in loadDelay, the sprite, and the save block
    /// in LoadData and SaveData.
    /// </summary>
    int whichAbility = 0;
    private string abilityName;
    private string Description;
    /// <summary>
    /// Set by LoadData so StandartStats and loadDelay leave the restored price and text alone;
    /// loadDelay clears it again.
    /// </summary>
    private bool loaded = false;
    private AbilityShop thisShop;
    /// <summary>
    /// Sprite cached by loadDelay and passed to the ability on each ActivateThisAbility; null until
    /// loadDelay has run.
    /// </summary>
    private Sprite thisSpriteS;

    /// <summary>
    /// LoadData switches on the whichAbility set here, so SetAbility has to run first or the
    /// default 0 picks the first save block.
    /// </summary>
    public void SetAbility(Ability ability, int which, AbilityShop thisShop)
    {
        this.shiftMod = -1;
        this.thisShop = thisShop;
        abilityInThisSlot = ability;
        whichAbility = which;
        StartCoroutine(loadDelay(ability, which));
    }

    private IEnumerator loadDelay(Ability ability, int which)
    {
        // Because of this 0.1 s wait, a LoadData call made in the meantime is seen below through
        // the loaded flag.
        yield return new WaitForSeconds(0.1f);
        thisSpriteS = WeaponEquipAssets.Instance.AbilitySprite[which];
        // The mapping is 0 Lightning, 1 FlameRain, 2 Poison, 3 FireBall, 4 SpawningWolf, 5
        // SpawningBee; an ability of another type throws InvalidCastException, and any other index
        // initialises nothing.
        switch (whichAbility)
        {
            case 0: ((LightningAbility)ability).init(); break;
            case 1: ((FlameRainAbility)ability).init(); break;
            case 2: ((PoisonAbility)ability).init(); break;
            case 3: ((FireBallAbility)ability).init(); break;
            case 4: ((SpawningWolfAbility)ability).init(); break;
            case 5: ((SpawningBeeAbility)ability).init(); break;
        }

        Description = abilityInThisSlot.getDescription();
        abilityName = abilityInThisSlot.getAbilityName();

        // After a load the restored prompt text is kept instead of the default unlock text.
        if (loaded)
        {
            loaded = false;
            yield break;
        }
        ModifiableUpgradeText = "Unlock " + abilityName + " for " + price + " Anima";
    }

    protected override void Start()
    {
        shiftModText = GameManager.instance.shiftModifiableText;

        // Resets to 100 Anima with a step of 5 unless LoadData already ran; abilityName may still
        // be null here, which concatenates as an empty string until loadDelay rebuilds the text.
        StandartStats();
    }

    protected override string UpgradeText()
    {
        return ModifiableUpgradeText;
    }


    public void StandartStats()
    {
        if (loaded)
            return;
        price = 100;
        upgradeCount = 0;
        upgradedPriceAmount = 5;
        isUnlocked = false;
        ModifiableUpgradeText = "Unlock " + abilityName + " for " + price + " Anima";
    }

    protected override void SetInteractable()
    {

        // Both branches register the prompt and set canPurchase back to true; they differ only in
        // the overload, with 0 passed when interactChanged is set.
        if (interactChanged)
        {
            interactableUiId = InteractableUi.SendInteractable(UpgradeText(), 0);
            canPurchase = true;
        }
        else
        {
            interactableUiId = InteractableUi.SendInteractable(UpgradeText());
            canPurchase = true;
        }
    }

    protected override void OnInteract()
    {
        // An unlocked ability that was switched off is reactivated without calling TryBuyAnima, so
        // it costs nothing.
        if(!abilityInThisSlot.isActive && isUnlocked)
        {
            thisShop.ActivateAAbility(whichAbility);
            InteractableUi.RemoveInteractable(interactableUiId);
            ModifiableUpgradeText = "Upgrade " + abilityName + " for " + price + " Anima";
            interactableUiId = -1;
            SetInteractable();
            return;
        }
        // Anima is only spent on this path; a failed purchase falls through to the prompt refresh
        // at the end.
        if (PlayerStats.TryBuyAnima(price))
        {
            // The sound is skipped while the upgrade source is still playing, so rapid purchases
            // don't stack it.
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            // Unlocking leaves the price unchanged, so with the defaults the unlock and the first
            // upgrade both cost 100 Anima.
            if (!isUnlocked)
            {
                // allow abilities to be switched on and off from the shop
                thisShop.ActivateAAbility(whichAbility);
                // shiftMod is 5 while the ability is active and -1 while it is locked or switched
                // off.
                shiftMod = 5;
                isUnlocked = true;
                ModifiableUpgradeText = "Upgrade " + abilityName + " for " + price + " Anima";
                canPurchase = false;
                AnimationUi.Instance.InitUi(abilityName.ToUpper(), Description, WeaponEquipAssets.Instance.AbilitySprite[whichAbility]);
                InteractableUi.RemoveInteractable(interactableUiId);
                interactableUiId = -1;
                SetInteractable();
                return;
            }
            if (!abilityInThisSlot.isActive)
            {
                // allow abilities to be switched on and off from the shop
                thisShop.ActivateAAbility(whichAbility);
                InteractableUi.RemoveInteractable(interactableUiId);
                interactableUiId = -1;
                SetInteractable();
                return;
            }
            // Worked prices: from 100 with a step of 5 they run 105, 110 and so on; when
            // everyTenthUpgrade returns true the step doubles before it is added, so at 150 the
            // step becomes 10 and the price 160.
            abilityInThisSlot.upgrade();
            if (everyTenthUpgrade())
            {
                upgradedPriceAmount *= 2;
            }

            price += upgradedPriceAmount;
            upgradeCount += 1;

            ColorAssets colors = ColorAssets.Instance;
            TextFeedback.Instance.InitFeedback(0, "Upgraded " + abilityName, PlayerStats.gameObject, false, false, colors.UpgradedColor);
            ModifiableUpgradeText = "Upgrade " + abilityName + " for " + price + " Anima";

        }
        // Reached after an upgrade or a failed purchase; the prompt is removed and sent again so
        // it shows the current price.
        canPurchase = false;
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        SetInteractable();
    }

    /// <summary>
    /// A locked slot has nothing to switch off; the new text invites reactivation, which OnInteract
    /// grants without payment.
    /// </summary>
    public void DeactivateThisAbility()
    {
        if (!isUnlocked)
            return;
        ModifiableUpgradeText = "Activate this ability";
        abilityInThisSlot.Deactivate();
        shiftMod = -1;
    }
    public void ActivateThisAbility()
    {
        ModifiableUpgradeText = "Upgrade " + abilityName + " for " + price + " Anima";
        shiftMod = 5;
        abilityInThisSlot.Activate( thisSpriteS);
    }

    public void LoadData(DataToLoadSave data)
    {
        // Each block needs at least four entries in the order SaveData writes them, or the list
        // indexer throws; each block is emptied once read.
        loaded = true;
        switch (whichAbility)
        {
            case 0:
                price = data.firstAbilityData[0];
                upgradeCount = data.firstAbilityData[1];
                upgradedPriceAmount = data.firstAbilityData[2];
                whichAbility = data.firstAbilityData[3];
                isUnlocked = data.firstAbilityUnlocked;
                abilityName = data.firstAbilityName;
                data.firstAbilityData.Clear();
                break;
            case 1:
                price = data.secondAbilityData[0];
                upgradeCount = data.secondAbilityData[1];
                upgradedPriceAmount = data.secondAbilityData[2];
                whichAbility = data.secondAbilityData[3];
                isUnlocked = data.secondAbilityUnlocked;
                abilityName = data.secondAbilityName;
                data.secondAbilityData.Clear();
                break;
            case 2:
                price = data.thirdAbilityData[0];
                upgradeCount = data.thirdAbilityData[1];
                upgradedPriceAmount = data.thirdAbilityData[2];
                whichAbility = data.thirdAbilityData[3];
                isUnlocked = data.thirdAbilityUnlocked;
                abilityName = data.thirdAbilityName;
                data.thirdAbilityData.Clear();
                break;
            case 3:
                price = data.fourthAbilityData[0];
                upgradeCount = data.fourthAbilityData[1];
                upgradedPriceAmount = data.fourthAbilityData[2];
                whichAbility = data.fourthAbilityData[3];
                isUnlocked = data.fourthAbilityUnlocked;
                abilityName = data.fourthAbilityName;
                data.fourthAbilityData.Clear();
                break;
            case 4:
                price = data.fifthAbilityData[0];
                upgradeCount = data.fifthAbilityData[1];
                upgradedPriceAmount = data.fifthAbilityData[2];
                whichAbility = data.fifthAbilityData[3];
                isUnlocked = data.fifthAbilityUnlocked;
                abilityName = data.fifthAbilityName;
                data.fifthAbilityData.Clear();
                break;
            case 5:
                price = data.sixthAbilityData[0];
                upgradeCount = data.sixthAbilityData[1];
                upgradedPriceAmount = data.sixthAbilityData[2];
                whichAbility = data.sixthAbilityData[3];
                isUnlocked = data.sixthAbilityUnlocked;
                abilityName = data.sixthAbilityName;
                data.sixthAbilityData.Clear();
                break;
        }
        // Only a locked slot gets its text rebuilt here; an unlocked one keeps its current text,
        // since loadDelay skips its rewrite after a load.
        if (!isUnlocked)
        {
            ModifiableUpgradeText = "Unlock " + abilityName + " for " + price + " Anima";
            shiftMod = -1;
        }

    }
    public void SaveData(ref DataToLoadSave data)
    {
        // Writes price, upgradeCount, upgradedPriceAmount and whichAbility in the order LoadData
        // reads them; clearing first keeps a repeated save from appending a second set, and an
        // index outside 0 to 5 saves nothing.
        switch (whichAbility)
        {
            case 0:
                data.firstAbilityData.Clear();
                data.firstAbilityData.Add(price);
                data.firstAbilityData.Add(upgradeCount);
                data.firstAbilityData.Add(upgradedPriceAmount);
                data.firstAbilityData.Add(whichAbility);
                data.firstAbilityName = abilityName;
                data.firstAbilityUnlocked = isUnlocked;
                break;
            case 1:
                data.secondAbilityData.Clear();
                data.secondAbilityData.Add(price);
                data.secondAbilityData.Add(upgradeCount);
                data.secondAbilityData.Add(upgradedPriceAmount);
                data.secondAbilityData.Add(whichAbility);
                data.secondAbilityName = abilityName;
                data.secondAbilityUnlocked = isUnlocked;
                break;
            case 2:
                data.thirdAbilityData.Clear();
                data.thirdAbilityData.Add(price);
                data.thirdAbilityData.Add(upgradeCount);
                data.thirdAbilityData.Add(upgradedPriceAmount);
                data.thirdAbilityData.Add(whichAbility);
                data.thirdAbilityName = abilityName;
                data.thirdAbilityUnlocked = isUnlocked;
                break;
            case 3:
                data.fourthAbilityData.Clear();
                data.fourthAbilityData.Add(price);
                data.fourthAbilityData.Add(upgradeCount);
                data.fourthAbilityData.Add(upgradedPriceAmount);
                data.fourthAbilityData.Add(whichAbility);
                data.fourthAbilityName = abilityName;
                data.fourthAbilityUnlocked = isUnlocked;
                break;
            case 4:
                data.fifthAbilityData.Clear();
                data.fifthAbilityData.Add(price);
                data.fifthAbilityData.Add(upgradeCount);
                data.fifthAbilityData.Add(upgradedPriceAmount);
                data.fifthAbilityData.Add(whichAbility);
                data.fifthAbilityName = abilityName;
                data.fifthAbilityUnlocked = isUnlocked;
                break;
            case 5:
                data.sixthAbilityData.Clear();
                data.sixthAbilityData.Add(price);
                data.sixthAbilityData.Add(upgradeCount);
                data.sixthAbilityData.Add(upgradedPriceAmount);
                data.sixthAbilityData.Add(whichAbility);
                data.sixthAbilityName = abilityName;
                data.sixthAbilityUnlocked = isUnlocked;
                break;
        }
    }
}
