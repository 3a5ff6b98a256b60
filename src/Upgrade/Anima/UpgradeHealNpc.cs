/*
 * One-time Anima purchase that raises the static unlock event and then locks the slot. The price
 * also serves as the saved unlocked flag: it becomes 1500 after the purchase, and any price above
 * 1000 on Init means already unlocked.
 */
using UnityEngine;

public class UpgradeHealNpc : UpgradeSlotAnima, IResetable
{
    public delegate void OnUnlock();
    public static event OnUnlock unlock;
    protected override void Init()
    {
        shiftMod = -1;
        // This is checked before the default is set; a fresh slot still has the base price 5 here,
        // so it is not treated as unlocked and gets 1000.
        if(price > 1000) 
        {
            changeInteract();
            modifiableText = "Already Unlocked!";
            return;
        }
        if(!loaded)
        {
            price = 1000;
        }
        modifiableText = "Upgrade so Tortaren does not cost any Gold anymore for " + price.ToString() + " Anima";        
    }
    /// <summary>
    /// Replaces the base purchase, so the step, extraStat and price never grow, and a failed
    /// purchase leaves the prompt as it is.
    /// </summary>
    protected override void OnInteract()
    {
        if(PlayerStats.TryBuyAnima(price))
        {
            if(!AudioManager.Instance.UpgradeAudio.isPlaying)
            {
                AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
                StartCoroutine(AudioReset());
            }
            
            unlock?.Invoke();
            price = 1500;
            modifiableText = "Already Unlocked!";
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            changeInteract();
            SetInteractable();
        }
    }
    public void ResetThis(){}

    public void StandartStats()
    {
    }
}
