/*
 * Base for upgrade slots bought with Anima, where each purchase adds a fixed step to a player stat
 * and raises the price. Start fills in default values unless LoadStats ran first, then calls the
 * subclass Init to build the prompt text. OnInteract charges the price, applies the step through
 * DoOnUpgrade, grows the step and price, and asks RefreshText to rebuild the text.
 * StatsForSaveLoad and LoadStats carry the six values as a positional list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeSlotAnima : UpgradeSlot
{
    /// <summary>
    /// Sum of every step bought so far; subclasses add it back to the player when stats are reset.
    /// </summary>
    protected int extraStat;
    protected string modifiableText, modifiableUpgradedText;
    protected int StatUpgrade;
    protected bool loaded;
    /// <summary>
    /// The order here must match the indices LoadStats reads, or values land in the wrong fields on
    /// load.
    /// </summary>
    public List<int> StatsForSaveLoad()
    {
        List<int> statsList = new List<int>();
        statsList.Add(LvLNeeded);
        statsList.Add(extraStat);
        statsList.Add(StatUpgrade);
        statsList.Add(price);
        statsList.Add(upgradeCount);
        statsList.Add(upgradedPriceAmount);
        return statsList;
    }
    public void LoadStats(List<int> statsList)
    {
        loaded = true;
        LvLNeeded = statsList[0];
        extraStat = statsList[1];
        StatUpgrade = statsList[2];
        price = statsList[3];
        upgradeCount = statsList[4];
        upgradedPriceAmount = statsList[5];
    }
    protected override void Start()
    {
        interactChanged = false;
        slider = GameManager.instance.InteractESlider;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftModText = GameManager.instance.shiftModifiableText;
        // Defaults are skipped when LoadStats already ran, so loaded values survive Start.
        if (!loaded)
        {
            LvLNeeded = 0;
            extraStat = 0;
            StatUpgrade = 2;
            price = 5;
            upgradeCount = 0;
            upgradedPriceAmount = 2;
        }
        Init();
    }
    protected override string UpgradeText()
    {
        return modifiableText;
    }
    protected virtual void DoOnUpgrade()
    {
    }
    protected virtual void RefreshText()
    {
    }
    protected virtual void Init()
    {
    }
    protected override void OnInteract()
    {
        if (PlayerStats.TryBuyAnima(price))
        {
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            ColorAssets assets = ColorAssets.Instance;
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            TextFeedback.Instance.InitFeedback(StatUpgrade, modifiableUpgradedText, gameObject, true, false, assets.UpgradedColor);
            // DoOnUpgrade and the feedback use the step from before the every-tenth increase
            // below, so the player gets what the prompt showed. Example with defaults: pay 5, gain
            // 2, then the price becomes 5 + 2 = 7.
            DoOnUpgrade();
            extraStat += StatUpgrade;
            if (everyTenthUpgrade())
            {
                upgradedPriceAmount += 2;
                StatUpgrade += 2;
            }
            price += upgradedPriceAmount;
            upgradeCount++;
            RefreshText();
        }
        // This runs on a failed purchase too, so the prompt is rebuilt whether or not the purchase
        // went through.
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        SetInteractable();
    }
}
