/*
 * Raises enemy experience drops by BonusExp on each purchase through EnemyManager, then refreshes
 * the dungeon enemies. The price grows on each purchase by an increment that gains 5 whenever
 * everyTenthUpgrade() is true. Five ints are persisted.
 */
using UnityEngine;
using static Item;


public class UpgradeExpIncome : UpgradeSlot, IResetable, ILoadSave
{
    int BonusExp;

    /// <summary>
    /// LoadData clears this, so the following StandartStats keeps the loaded values once, then sets
    /// it back.
    /// </summary>
    bool notLoaded = true;

    protected override void Start()
    {
        shiftModText = GameManager.instance.shiftModifiableText;
        slider = GameManager.instance.InteractESlider;
        GetComponent<SpriteRenderer>().sprite = ItemAssets.Instance.ExpSprite;
        StandartStats();
    }

    public void ResetThis()
    {
        StandartStats();
    }

    public void StandartStats()
    {
        if (!notLoaded)
        {
            notLoaded = true;
            return;
        }
        ResetInteractable();
        shiftMod = -2;
        price = 5;
        BonusExp = 1;
        upgradeCount = 0;
        upgradedPriceAmount = 10;
    }

    protected override string UpgradeText()
    {
        return "Upgrade Your Exp Drop by 1 for " + price.ToString() + " Gold";
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        if (!canPurchase)
            return;
        ColorAssets colorAssets = ColorAssets.Instance;
        TextFeedback.Instance.InitFeedback(0, "Exp Income Upgraded", gameObject, isCrit: true, duplicationsAllowed: true, colorAssets.UpgradedColor);
        // From defaults, the first purchase raises the price from 5 to 15. After a passing check,
        // the increment becomes 15.
        if (everyTenthUpgrade())
            upgradedPriceAmount += 5;
        price += upgradedPriceAmount;
        upgradeCount++;
        // BonusExp stays 1 in this class; only LoadData can give it another value.
        EnemyManager.Instance.SetExpDrop(BonusExp);
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }
        EnemyManager.Instance.RefreshDungeonEnemies();
        SetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        notLoaded = false;
        // Index order is price, count, increment, BonusExp, shiftMod, matching SaveData.
        price = data.UpgradeExpIncomeData[0];
        upgradeCount = data.UpgradeExpIncomeData[1];
        upgradedPriceAmount = data.UpgradeExpIncomeData[2];
        BonusExp = data.UpgradeExpIncomeData[3];
        shiftMod = data.UpgradeExpIncomeData[4];
        data.UpgradeExpIncomeData.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.UpgradeExpIncomeData.Clear();
        
        data.UpgradeExpIncomeData.Add(price);
        data.UpgradeExpIncomeData.Add(upgradeCount);
        data.UpgradeExpIncomeData.Add(upgradedPriceAmount);
        data.UpgradeExpIncomeData.Add(BonusExp);
        data.UpgradeExpIncomeData.Add(shiftMod);
    }
}
