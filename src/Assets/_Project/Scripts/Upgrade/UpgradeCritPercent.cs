/*
 * Sells +0.1 crit percent per purchase and locks at 100 crit. The price grows by an increment that
 * doubles when everyTenthUpgrade() is true. BonusStatsManager.onRefresh re-evaluates the cap when
 * crit changes from other sources, swapping the prompt text and refreshing the prompt if the
 * player is on it. State is persisted as three ints plus a locked flag.
 */
using UnityEngine;
using static Item;
using static PlayerStats;

public class UpgradeCritPercent : UpgradeSlot, IResetable, ILoadSave
{
    string variableText;

    /// <summary>
    /// Consumed by the next StandartStats call, so values set by LoadData are not overwritten by
    /// the defaults in Start.
    /// </summary>
    bool loaded = false;

    protected override void Start()
    {
        BonusStatsManager.onRefresh += StatsRefreshed;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        LvLNeeded = 7;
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
        StandartStats();
    }
    public void StandartStats()
    {
        if (loaded)
        {
            loaded = false;
            return;
        }
        ResetInteractable();
        shiftMod = -2;
        // From these defaults the first purchase raises the price to 15, because the increment of
        // 5 is added after the everyTenthUpgrade() check.
        price = 10;
        upgradeCount = 0;
        upgradedPriceAmount = 5;
        variableText = "Upgrade Your Crit chance by +0.1% for " + price.ToString() + " Gold";

    }

    protected override string UpgradeText()
    {
        return variableText;
    }

    private void StatsRefreshed()
    {
        // Unlike attack speed, getCrit is compared directly against 100 without scaling.
        if (PlayerStats.getCrit() >= 100.0f)
        {
            variableText = "Can't have more than 100 %!";
            changeInteract();
            shiftMod = -1;
        }
        else
        {
            ResetInteractable();
            shiftMod = -2;
            variableText = "Upgrade Your Crit chance by +0.1% for " + price.ToString() + " Gold";
        }


        // Removing and resending is needed because SendInteractable receives the text once, as a
        // string.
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
        TextFeedback.Instance.InitFeedback(0, "Crit upgraded!", gameObject, isCrit: true, duplicationsAllowed: true, colorAssets.UpgradedColor);

        if (everyTenthUpgrade())
            upgradedPriceAmount *= 2;

        price += upgradedPriceAmount;
        variableText = "Upgrade Your Crit chance by +0.1% for " + price.ToString() + " Gold";

        upgradeCount++;
        // The stat changes after the price text is updated, so the new price is ready before the
        // cap check below can replace it.
        PlayerStats.ChangeCritPercent(0.1f);
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }

        if (PlayerStats.getCrit() >= 100.0f)
        {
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
        price = data.UpgradeCritData[0];
        upgradeCount = data.UpgradeCritData[1];
        upgradedPriceAmount = data.UpgradeCritData[2];
        data.UpgradeCritData.Clear();
        // CritIsChange holds the isInteractChange() result written by SaveData. When it is true,
        // the locked prompt is restored without rechecking getCrit.
        if (data.CritIsChange)
        {
            variableText = variableText = "Can't have more than 100 %!";
            changeInteract();
            shiftMod = -1;
        }
        else
        {
            shiftMod = -2;
            variableText = "Upgrade Your Crit chance by +0.1% for " + price.ToString() + " Gold";
        }
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.UpgradeCritData.Clear();

        data.CritIsChange = isInteractChange();
        data.UpgradeCritData.Add(price);
        data.UpgradeCritData.Add(upgradeCount);
        data.UpgradeCritData.Add(upgradedPriceAmount);
    }
}
