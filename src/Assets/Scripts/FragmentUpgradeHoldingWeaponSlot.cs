/*
 * Opens the weapon-stat transfer shop. On interaction it raises the static opened event for
 * whatever listens, then withdraws its own prompt from InteractableUi.
 */
using UnityEngine;

public class FragmentUpgradeHoldingWeaponSlot : Interactable
{
    public delegate void OnOpenShop();
    public static event OnOpenShop opened;
    protected override void SetInteractable()
    {
        shiftMod = -1;
        interactableUiId = InteractableUi.SendInteractable("Open Transfer Weapon Stats Shop");
    }

    protected override void OnInteract()
    {
        opened?.Invoke();
        InteractableUi.RemoveInteractable(interactableUiId);
        // -1 marks that this slot no longer has a prompt registered.
        interactableUiId = -1;
    }
}
