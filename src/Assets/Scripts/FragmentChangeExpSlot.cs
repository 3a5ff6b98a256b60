/*
 * Exchanges 100 fragments for howMuch experience on interaction. Experience is granted, and a
 * gold-coloured floating text is shown on the player, only when TryBuyFragments(100) succeeds.
 */
using UnityEngine;

public class FragmentChangeExpSlot : Interactable
{
    private int howMuch = 500;
    protected override void SetInteractable()
    {
        // The prompt is built from howMuch, so changing the field changes both the reward and its
        // text.
        interactableUiId = InteractableUi.SendInteractable("Exchange 100 Fragments to " + howMuch +" Exp");
    }

    protected override void OnInteract()
    {
        if (PlayerStats.TryBuyFragments(100))
        {
            PlayerStats.ChangeExp(howMuch);
            TextFeedback.Instance.InitFeedback(howMuch," Exp",PlayerStats.gameObject, true, false, ColorAssets.Instance.GetGoldColor);
        }
    }
}
