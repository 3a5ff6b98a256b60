/*
 * Base for shop slots. A purchase attempt spends price through PlayerStats.TryBuy; on success it
 * removes the current prompt and raises the static Upgraded event. Subclasses call OnInteract
 * first, check canPurchase, then resend the prompt.
 */
using UnityEngine;

public class UpgradeSlot : Interactable
{
    public static event OnUpgrade Upgraded;
    public delegate void OnUpgrade();
    protected int price;

    protected override void Start()
    {
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftModText = GameManager.instance.shiftModifiableText;
        interactChanged = false;
        LvLNeeded = 0;
        price = 0;
        slider = GameManager.instance.InteractESlider;
    }


    /// <summary>
    /// When interactChanged is set, the prompt is sent without LvLNeeded. Both paths re-enable
    /// purchasing.
    /// </summary>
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
    protected virtual string UpgradeText()
    {
        return "?????";
    }

    protected override void OnInteract()
    {
        if (PlayerStats.TryBuy(price))
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            interactableUiId = -1;
            Upgraded?.Invoke();
        }
        else
        {
            // Stays false until SetInteractable runs again, so subclass purchase logic is skipped
            // after a failed buy.
            canPurchase = false;
        }
    }




}
