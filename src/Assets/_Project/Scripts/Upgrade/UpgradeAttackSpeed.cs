/*
 * Sells one point of attack-speed modifier for gold, raises its own price after each purchase, and
 * locks itself once the modifier reaches 100%. It reacts to BonusStatsManager.onRefresh, so
 * bonuses from other sources can lock or unlock it, and it rebuilds the prompt if the player is
 * standing on it. Its price, purchase count and increment round-trip through DataToLoadSave,
 * together with whether it was locked.
 */
using UnityEngine;
using static Item;
using static PlayerStats;

public class UpgradeAttackSpeed : UpgradeSlot, IResetable, ILoadSave
{
    string variableText;

    /// <summary>
    /// LoadData sets this so the next StandartStats call, from Start or ResetThis, keeps the loaded
    /// values once instead of resetting them. Loaded values survive only if LoadData runs before
    /// that call.
    /// </summary>
    bool loaded = false;
    float lastAttackSpeed;
    protected override void Start()
    {
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        // Unsubscribed in OnDestroy, since the static event would otherwise keep calling a
        // destroyed slot.
        BonusStatsManager.onRefresh += StatsRefreshed;
        InteractableUi = GameManager.instance.InteractableUi;
        LvLNeeded = 14;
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
        price = 200;
        upgradeCount = 0;
        upgradedPriceAmount = 5;
        variableText = "Upgrade Your AttackSpeed by 1 for " + price.ToString() + " Gold";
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
            interactableUiId = InteractableUi.SendInteractable(UpgradeText(), 0, LvLNeeded);
            canPurchase = true;
        }
    }


    private void StatsRefreshed()
    {
        // The modifier is compared after scaling by 100, so 0.99 (99) keeps the slot buyable and
        // 1.0 (100) locks it.
        if (PlayerStats.getAttackSpeedMod() * 100.0f >= 100.0f)
        {
            variableText = "Can't have more than 100 %!";
            changeInteract();
            shiftMod = -1;

        }
        else
        {
            ResetInteractable();
            shiftMod = -2;
            variableText = "Upgrade Your AttackSpeed by 1 for " + price.ToString() + " Gold";
        }


        // Only a prompt the player is currently on is replaced, so its text matches the new state
        // at once.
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
        TextFeedback.Instance.InitFeedback(0, "AttackSpeed upgraded!", gameObject, isCrit: true, duplicationsAllowed: true, colorAssets.UpgradedColor);

        // The increment doubles when everyTenthUpgrade() is true. Otherwise the first purchase
        // from defaults takes the price from 200 to 205.
        if (everyTenthUpgrade())
            upgradedPriceAmount *= 2;

        price += upgradedPriceAmount;
        variableText = "Upgrade Your AttackSpeed by 1 for " + price.ToString() + " Gold";

        upgradeCount++;
        PlayerStats.ChangeAttackSpeedMod(1);
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }

        // Rechecked after the point is applied, so the purchase that reaches the cap switches the
        // prompt to the locked text immediately.
        if (PlayerStats.getAttackSpeedMod() * 100.0f >= 100.0f)
        {
            variableText = "Can't have more than 100 AttackSpeed!";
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
        price = data.UpgradeAttackSpeedData[0];
        upgradeCount = data.UpgradeAttackSpeedData[1];
        upgradedPriceAmount = data.UpgradeAttackSpeedData[2];
        // Clearing after reading leaves the list empty for SaveData, which rebuilds it in the same
        // index order: price, count, increment.
        data.UpgradeAttackSpeedData.Clear();

        if (data.AttackSpeedisChanged)
        {
            variableText = "Can't have more than 100 AttackSpeed!";
            changeInteract();
            shiftMod = -1;
        }
        else
        {
            shiftMod = -2;
            variableText = "Upgrade Your AttackSpeed by 1 for " + price.ToString() + " Gold";
        }
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.UpgradeAttackSpeedData.Clear();

        data.AttackSpeedisChanged = isInteractChange();
        data.UpgradeAttackSpeedData.Add(price);
        data.UpgradeAttackSpeedData.Add(upgradeCount);
        data.UpgradeAttackSpeedData.Add(upgradedPriceAmount);
    }
}
