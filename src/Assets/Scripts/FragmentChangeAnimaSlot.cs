/*
 * Exchanges 100 fragments for howMuch anima on interaction. Anima is granted, and a gold-coloured
 * floating text is shown on the player, only when TryBuyFragments(100) succeeds.
 */
using UnityEngine;

public class FragmentChangeAnimaSlot : Interactable
{
    private int howMuch = 10;
    protected override void SetInteractable()
    {
        // The prompt is built from howMuch, so changing the field changes both the reward and its
        // text.
        interactableUiId = InteractableUi.SendInteractable("Exchange 100 Fragments to " + howMuch +" Anima");
    }

    protected override void OnInteract()
    {
        if (PlayerStats.TryBuyFragments(100))
        {
            PlayerStats.ChangeAnima(howMuch, true);
            TextFeedback.Instance.InitFeedback(howMuch," Anima",PlayerStats.gameObject, true, false, ColorAssets.Instance.GetGoldColor);
        }
    }
}
