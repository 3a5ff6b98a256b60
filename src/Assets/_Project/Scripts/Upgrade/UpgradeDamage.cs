/*
 * Adds DamageIncrease to the player's damage on each purchase and never locks. The price rises by
 * upgradedPriceAmount only when everyTenthUpgrade() is true, so most purchases cost the same. It
 * saves five values, including shiftMod and the increase.
 */
using UnityEngine;
using static PlayerStats;

public class UpgradeDamage : UpgradeSlot, IResetable, ILoadSave
{
    int DamageIncrease;
    /// <summary>
    /// LoadData clears this flag. The next StandartStats call then skips the defaults once and sets
    /// the flag back to true.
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
        price = 1;
        upgradeCount = 0;
        upgradedPriceAmount = 3;
        // Starting at price 1 with increment 3, the price stays 1 until everyTenthUpgrade() first
        // returns true, then becomes 4.
        DamageIncrease = 1;
    }

    protected override string UpgradeText()
    {
        return "Upgrade Your Damage by 1 for " + price.ToString() + " Gold";
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        if (!canPurchase)
            return;
        ColorAssets colorAssets = ColorAssets.Instance;
        TextFeedback.Instance.InitFeedback(1, "Damage Upgraded", gameObject, isCrit: true, duplicationsAllowed: true, colorAssets.UpgradedColor);
        // The check runs before upgradeCount is incremented, so it sees the number of purchases
        // already made.
        if (everyTenthUpgrade())
            price += upgradedPriceAmount;
        upgradeCount++;
        PlayerStats.ChangeDmg(DamageIncrease);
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
        // Indices 0 to 4 must match the Add order in SaveData: price, count, increment, shiftMod,
        // increase.
        price = data.DamageUpgrade[0];
        upgradeCount = data.DamageUpgrade[1];
        upgradedPriceAmount = data.DamageUpgrade[2];
        shiftMod = data.DamageUpgrade[3];
        DamageIncrease = data.DamageUpgrade[4];
        data.DamageUpgrade.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.DamageUpgrade.Clear();

        data.DamageUpgrade.Add(price);
        data.DamageUpgrade.Add(upgradeCount);
        data.DamageUpgrade.Add(upgradedPriceAmount);
        data.DamageUpgrade.Add(shiftMod);
        data.DamageUpgrade.Add(DamageIncrease);
    }
}
