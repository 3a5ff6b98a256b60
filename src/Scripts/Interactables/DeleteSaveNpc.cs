/*
 * Interactable NPC whose interaction calls SaveLoadManager.Instance.DeleteSave, plays a sound and
 * posts its prompt again, so the player can use it again without leaving.
 */
using UnityEngine;

public class DeleteSaveNpc : Interactable
{
    private string modifiableText;
    private AudioSource aSource;

    protected override void Start()
    {
        aSource = gameObject.GetComponent<AudioSource>();
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftMod = -1;
    }


    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable("DELETE YOUR SAVE!", 0, 0);
    }

    protected override void OnInteract()
    {
        // The save is deleted before the prompt is cleared. SetInteractable below then posts a
        // fresh prompt under a new id.
        SaveLoadManager.Instance.DeleteSave();
        InteractableUi.RemoveInteractable(interactableUiId);
        aSource.PlayOneShot(AudioManager.Instance.ChangingAnOptionSound);
        interactableUiId = -1;
        SetInteractable();
    }
}
