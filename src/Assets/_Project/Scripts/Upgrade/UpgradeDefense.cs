/*
 * Adds DefenseIncrease to the player's defense on each purchase. Whenever everyTenthUpgrade() is
 * true, it raises the price by upgradedPriceAmount and the per-purchase increase by 5. It persists
 * five ints, including shiftMod and the current increase.
 */
using UnityEngine;
using static PlayerStats;

public class UpgradeDefense : UpgradeSlot, IResetable, ILoadSave
{
    int DefenseIncrease;
    /// <summary>
    /// False only between LoadData and the next StandartStats, which keeps the loaded values and
    /// sets this back to true.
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
        price = 2;
        upgradeCount = 0;
        upgradedPriceAmount = 3;
        DefenseIncrease = 1;
    }

    protected override string UpgradeText()
    {
        return "Upgrade Your Defense by " + DefenseIncrease.ToString() + " for " + price.ToString() + " Gold";
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        if (!canPurchase)
            return;
        ColorAssets colorAssets = ColorAssets.Instance;
        // The feedback and the stat change use the increase before any bump. The purchase that
        // passes the check still grants the old amount, while the next prompt shows the new one.
        TextFeedback.Instance.InitFeedback(DefenseIncrease, "Defense Upgraded", gameObject, isCrit: true, duplicationsAllowed: true, colorAssets.UpgradedColor);
        PlayerStats.ChangeDefense(DefenseIncrease);
        if (everyTenthUpgrade())
        {
            price += upgradedPriceAmount;
            // From defaults, once the check first passes, the price goes from 2 to 5 and the
            // increase from 1 to 6.
            DefenseIncrease += 5;
        }
        upgradeCount++;
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }
        SetInteractable();
    }

    public void LoadData(DataToLoadSave data)
    {
        notLoaded = false;
        price = data.DefenseUpgrade[0];
        upgradeCount = data.DefenseUpgrade[1];
        upgradedPriceAmount = data.DefenseUpgrade[2];
        shiftMod = data.DefenseUpgrade[3];
        DefenseIncrease = data.DefenseUpgrade[4];
        data.DefenseUpgrade.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.DefenseUpgrade.Clear();
        
        data.DefenseUpgrade.Add(price);
        data.DefenseUpgrade.Add(upgradeCount);
        data.DefenseUpgrade.Add(upgradedPriceAmount);
        data.DefenseUpgrade.Add(shiftMod);
        data.DefenseUpgrade.Add(DefenseIncrease);
    }
}
