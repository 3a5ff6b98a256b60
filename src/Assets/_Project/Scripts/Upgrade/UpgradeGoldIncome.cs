/*
 * Raises enemy gold drops by goldDrop on each purchase through EnemyManager, then refreshes the
 * dungeon enemies. The price rises on each purchase by upgradedPriceAmount, which grows by 5
 * whenever everyTenthUpgrade() is true. Five ints are saved and restored.
 */
using UnityEngine;
using static Item;

public class UpgradeGoldIncome : UpgradeSlot, IResetable, ILoadSave
{
    int goldDrop;
    /// <summary>
    /// Turned off by LoadData. The next StandartStats then returns without applying defaults and
    /// turns it back on.
    /// </summary>
    bool notLoaded = true;
    protected override void Start()
    {        
        shiftModText = GameManager.instance.shiftModifiableText;
        slider = GameManager.instance.InteractESlider;
        GetComponent<SpriteRenderer>().sprite = ItemAssets.Instance.CoinSprite;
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
        upgradeCount = 0;
        upgradedPriceAmount = 5;
        goldDrop = 1;
    }
    protected override string UpgradeText()
    {
        return "Upgrade Your Gold Drop by 1 for " + price.ToString() + " Gold";
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        if (!canPurchase)
            return;

        ColorAssets colorAssets = ColorAssets.Instance;
        TextFeedback.Instance.InitFeedback(0, "Gold Income Upgraded", gameObject, isCrit: true, duplicationsAllowed: true, colorAssets.UpgradedColor);
        if (everyTenthUpgrade())
            upgradedPriceAmount += 5;
        // From defaults, price 5 becomes 10 after the first purchase, or 15 if the check passed
        // and the increment became 10.
        price += upgradedPriceAmount;
        upgradeCount++;
        EnemyManager.Instance.SetGoldDrop(goldDrop);
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }

        // Runs after SetGoldDrop, so the refresh sees the new drop amount.
        EnemyManager.Instance.RefreshDungeonEnemies();
        SetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        notLoaded = false;
        // Order is price, count, increment, goldDrop, shiftMod, as written by SaveData.
        price = data.GoldIncome[0];
        upgradeCount = data.GoldIncome[1];
        upgradedPriceAmount = data.GoldIncome[2];
        goldDrop = data.GoldIncome[3];
        shiftMod = data.GoldIncome[4];
        data.GoldIncome.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.GoldIncome.Clear();
        
        data.GoldIncome.Add(price);
        data.GoldIncome.Add(upgradeCount);
        data.GoldIncome.Add(upgradedPriceAmount);
        data.GoldIncome.Add(goldDrop);
        data.GoldIncome.Add(shiftMod);
    }
}
