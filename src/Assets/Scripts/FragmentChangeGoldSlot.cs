/*
 * Exchanges 100 fragments for howMuch gold on interaction. Gold is granted, and a gold-coloured
 * floating text is shown on the player, only when TryBuyFragments(100) succeeds.
 */
using UnityEngine;

public class FragmentChangeGoldSlot : Interactable
{
    private int howMuch = 1000;
    protected override void SetInteractable()
    {
        // The prompt is built from howMuch, so changing the field changes both the reward and its
        // text.
        interactableUiId = InteractableUi.SendInteractable("Exchange 100 Fragments to " + howMuch +" Gold");
    }

    protected override void OnInteract()
    {
        if (PlayerStats.TryBuyFragments(100))
        {
            PlayerStats.ChangeGold(howMuch);
            TextFeedback.Instance.InitFeedback(howMuch," Gold",PlayerStats.gameObject, true, false, ColorAssets.Instance.GetGoldColor);
        }
    }
}
