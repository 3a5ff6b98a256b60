/*
 * Raises the player's max health by HealthIncrease on each purchase. When everyTenthUpgrade() is
 * true, it adds upgradedPriceAmount to the price and 5 to the increase. Its prompt shows both the
 * increase and the price, and five ints are persisted.
 */
using UnityEngine;
using static PlayerStats;

public class UpgradeHealth : UpgradeSlot, IResetable, ILoadSave
{
    int HealthIncrease;
    /// <summary>
    /// False only from LoadData until the next StandartStats, which keeps the loaded values and
    /// resets this flag.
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
        HealthIncrease = 10;
    }

    protected override string UpgradeText()
    {
        return "Upgrade Your Health by " + HealthIncrease.ToString() + " for " + price.ToString() + " Gold";
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        if (!canPurchase)
            return;
        ColorAssets colorAssets = ColorAssets.Instance;
        // Unlike the other slots, this feedback is sent with duplicationsAllowed set to false.
        TextFeedback.Instance.InitFeedback(HealthIncrease, "Health Upgraded", gameObject, isCrit: true, duplicationsAllowed: false, colorAssets.UpgradedColor);
        // The increase is applied before it may grow. With defaults, the purchase that passes the
        // check gives 10 and later ones give 15, while the price moves from 2 to 5.
        PlayerStats.IncreaseMaxHealth(HealthIncrease);
        if (everyTenthUpgrade())
        {
            price += upgradedPriceAmount;
            HealthIncrease += 5;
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
        price = data.HealthUpgrade[0];
        upgradeCount = data.HealthUpgrade[1];
        upgradedPriceAmount = data.HealthUpgrade[2];
        shiftMod = data.HealthUpgrade[3];
        HealthIncrease = data.HealthUpgrade[4];
        data.HealthUpgrade.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.HealthUpgrade.Clear();
        data.HealthUpgrade.Add(price);
        data.HealthUpgrade.Add(upgradeCount);
        data.HealthUpgrade.Add(upgradedPriceAmount);
        data.HealthUpgrade.Add(shiftMod);
        data.HealthUpgrade.Add(HealthIncrease);
    }
}
