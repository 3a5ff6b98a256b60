/*
 * Interactable NPC that saves the game through SaveLoadManager when used, plays a sound and posts
 * its prompt again, so the player can use it again without leaving the trigger.
 */
using UnityEngine;

public class SaveNpc : Interactable
{
    private string modifiableText;
    private AudioSource aSource;

    protected override void Start()
    {
        aSource = GetComponent<AudioSource>();
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftMod = -1;
    }


    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable("Save the game!", 0, 0);
    }

    protected override void OnInteract()
    {
        // The game is saved before the prompt is cleared and posted again under a new id.
        SaveLoadManager.Instance.SaveGame();
        aSource.PlayOneShot(AudioManager.Instance.ChangingAnOptionSound);
        InteractableUi.RemoveInteractable(interactableUiId);
        interactableUiId = -1;
        SetInteractable();
    }
}
