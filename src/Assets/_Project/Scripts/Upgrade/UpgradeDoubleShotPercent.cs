/*
 * Sells +0.1 double-shot percent per purchase, starting at 1000 gold, and locks once the percent
 * reaches 100. It listens to BonusStatsManager.onRefresh to re-evaluate the cap and refresh the
 * prompt. While unlocked, it sends its prompt through SendDoubleShotInteractable instead of the
 * level-gated call. Price, count and increment are saved together with the locked flag.
 */
using UnityEngine;
using static Item;
using static PlayerStats;

public class UpgradeDoubleShotPercent : UpgradeSlot, IResetable, ILoadSave
{
    string variableText;

    /// <summary>
    /// Set by LoadData and cleared by the next StandartStats, which then keeps the loaded values
    /// instead of the defaults.
    /// </summary>
    bool loaded = false;

    protected override void Start()
    {
        BonusStatsManager.onRefresh += StatsRefreshed;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftModText = GameManager.instance.shiftModifiableText;
        slider = GameManager.instance.InteractESlider;
        GetComponent<SpriteRenderer>().sprite = ItemAssets.Instance.CoinSprite;
        StandartStats();
    }

    private void OnDestroy()
    {
        BonusStatsManager.onRefresh -= StatsRefreshed;
    }



    public void ResetThis()
    {
        // Called before StandartStats, so the interactable is reset even when a preceding load
        // makes StandartStats return early. Start does not reach this call.
        ResetInteractable();
        StandartStats();
    }

    public void StandartStats()
    {
        if (loaded)
        {
            loaded = false;
            return;
        }
        // This slot uses -3 here and on refresh, where the other capped slots use -2. All three
        // capped slots use -1 when locked.
        shiftMod = -3;
        price = 1000;
        upgradeCount = 0;
        upgradedPriceAmount = 5;
        variableText = "Upgrade Your DoubleShot chance by +0.1% for " + price.ToString() + " Gold";
    }

    protected override string UpgradeText()
    {
        return variableText;
    }


    protected override void SetInteractable()
    {
        if (interactChanged)
        {
            interactableUiId = InteractableUi.SendInteractable(UpgradeText(), 0);
            canPurchase = true;
        }
        else
        {
            // No LvLNeeded is passed on either path. The double-shot variant is used only while
            // the slot is unlocked.
            interactableUiId = InteractableUi.SendDoubleShotInteractable(UpgradeText(), 0);
            canPurchase = true;
        }
    }

    private void StatsRefreshed()
    {
        if (PlayerStats.getDoubleShotPercent() >= 100)
        {
            variableText = "Can't have more than 100 %!";
            changeInteract();
            shiftMod = -1;
        }
        else
        {
            ResetInteractable();
            shiftMod = -3;
            variableText = "Upgrade Your DoubleShot chance by +0.1% for " + price.ToString() + " Gold";
        }


        // Replaces the prompt only while the player stands on it, so the new text shows without
        // the player stepping off.
        if (InteractableUi.PlayerIsOnThisInteractable(interactableUiId))
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            SetInteractable();
        }
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        if (!canPurchase)
            return;
        ColorAssets colorAssets = ColorAssets.Instance;
        TextFeedback.Instance.InitFeedback(0, "DoubleShot upgraded!", gameObject, isCrit: true, duplicationsAllowed: true, colorAssets.UpgradedColor);

        if (everyTenthUpgrade())
            upgradedPriceAmount *= 2;

        // With defaults, the first purchase costs 1000 and sets the next price to 1005 when
        // everyTenthUpgrade() is false.
        price += upgradedPriceAmount;
        variableText = "Upgrade Your DoubleShot chance by +0.1% for " + price.ToString() + " Gold";

        upgradeCount++;
        PlayerStats.ChangeDoubleShot(0.1f);

        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }

        if (PlayerStats.getDoubleShotPercent() >= 100.0f)
        {
            // Unlike the other slots, the current prompt is handed to CompareInteractable and its
            // id dropped before the locked prompt is sent.
            global::InteractableUi.Instance.CompareInteractable(interactableUiId);
            interactableUiId = -1;
            variableText = "Can't have more than 100 %!";
            changeInteract();
            shiftMod = -1;
            SetInteractable();
            return;
        }
        SetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        loaded = true;
        // Reads the three ints in SaveData's order, then clears the list for the next save.
        price = data.UpgradeDoubleShotPercentCritData[0];
        upgradeCount = data.UpgradeDoubleShotPercentCritData[1];
        upgradedPriceAmount = data.UpgradeDoubleShotPercentCritData[2];
        data.UpgradeDoubleShotPercentCritData.Clear();
        if (data.DoubleShotIsChange)
        {
            variableText = "Can't have more than 100 %!";
            changeInteract();
            shiftMod = -1;
        }
        else
        {
            variableText = "Upgrade Your DoubleShot chance by +0.1% for " + price.ToString() + " Gold";
            shiftMod = -3;
        }
    }
    public void SaveData(ref DataToLoadSave data)
    {
        data.UpgradeDoubleShotPercentCritData.Clear();

        data.DoubleShotIsChange = isInteractChange();
        data.UpgradeDoubleShotPercentCritData.Add(price);
        data.UpgradeDoubleShotPercentCritData.Add(upgradeCount);
        data.UpgradeDoubleShotPercentCritData.Add(upgradedPriceAmount);
    }
}
