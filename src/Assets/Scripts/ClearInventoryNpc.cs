/*
 * Runs an NPC that buys back the player's whole inventory for Fragments. While its prompt is the
 * one shown, it re-sends the prompt every physics step so the offered amount follows the
 * inventory. On interaction it values the inventory, empties it and pays out.
 */
using UnityEngine;

public class ClearInventoryNpc : Interactable
{
    bool playerHere;
    string modifiableString;
    protected override void Start()
    {
        base.Start();
        shiftMod = -1;
    }
    protected override void SetInteractable()
    {
        // The offered amount is read from CalculateLvlFromInventory at the moment the prompt is
        // built.
        interactableUiId = InteractableUi.SendInteractable("Extract your equipment and get " + playerInventory.CalculateLvlFromInventory() + " Fragments", 0, 0);
        changeShiftMod();
        canPurchase = true;
    }

    private void FixedUpdate()
    {
        playerHere = false;

        if (InteractableUi.CompareInteractable(interactableUiId))
        {
            playerHere = true;
        }
        if (!playerHere)
        {
            return;
        }
        // Removing and re-sending the prompt each step keeps the figure current; the id is set to
        // -1 before SetInteractable assigns a new one.
        this.InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        if (playerHere)
        {
            SetInteractable();
        }
    }

    protected override void OnInteract()
    {
        ColorAssets clr = ColorAssets.Instance;
        if (!AudioManager.Instance.UpgradeAudio.isPlaying)
        {
            AudioManager.Instance.UpgradeAudio.PlayOneShot(AudioManager.Instance.PlayerUpgradeSound);
            StartCoroutine(AudioReset());
        }

        // The value is read before ClearInventory runs, since the payout is based on what the
        // player held.
        int i = playerInventory.CalculateLvlFromInventory();
        playerInventory.ClearInventory(false);
        // An empty inventory is still cleared and still plays the sound, but pays nothing and
        // shows no text.
        if(i == 0)
        {
            return;
        }
        PlayerStats.ChangeFragments(i);
        TextFeedback.Instance.InitFeedback(i, "Fragments", GameManager.instance.Player.gameObject, true, false, clr.GetGoldColor);
    }
}
