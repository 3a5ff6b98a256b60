/*
 * Runs a shop NPC that heals the player by half of max health for Gold, with the price rising by
 * one per purchase until an upgrade makes every heal free. The cost and upgrade flag are saved and
 * loaded. A flag set by LoadData stops Start from resetting the loaded cost, so LoadData has to
 * run before Start.
 */
using UnityEngine;

public class HealShopNpc : Interactable, ILoadSave, IResetable
{
    int cost;
    bool loaded;
    bool Upgraded;
    protected override void Start()
    {
        // UpgradeHealNpc.unlock calls UpgradedHealNpc, which zeroes the cost and keeps it at zero
        // from then on.
        UpgradeHealNpc.unlock += UpgradedHealNpc;
        base.Start();
        shiftMod = 2;
        if (loaded)
        {
            loaded = false;
            return;
        }
        cost = 0;
    }
    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable("Heal by " + (PlayerStats.getMaxHealth() / 2) + " for " + cost + " Gold", 0, 0);
        canPurchase = true;
    }
    private void UpgradedHealNpc()
    {
        cost = 0;
        Upgraded = true;
    }
    protected override void OnInteract()
    {
        // TryHeal gates the whole purchase; the sound plays before TryBuy, so it also plays when
        // the player lacks the Gold.
        if (PlayerStats.TryHeal(PlayerStats.getMaxHealth() / 2))
        {
            if (!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            if (PlayerStats.TryBuy(cost))
            {
                PlayerStats.PlayerHeal(PlayerStats.getMaxHealth() / 2);
                // Prices go 0, 1, 2 and so on per successful heal; once upgraded, each purchase
                // resets the price to 0.
                cost++;
                if (Upgraded)
                {
                    cost = 0;
                }
            }
        }
        // The prompt is rebuilt after every interaction so it shows the new cost.
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        SetInteractable();
    }
    public void LoadData(DataToLoadSave data)
    {
        loaded = true;
        cost = data.HealShopNpcCost;
        Upgraded = data.HealShopNpcUpgraded;
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.HealShopNpcCost = cost;
        data.HealShopNpcUpgraded = Upgraded;
    }
    public void ResetThis()
    {
        cost = 0;
    }
    public void StandartStats()
    {
    }
}
