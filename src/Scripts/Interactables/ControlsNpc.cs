/*
 * Interactable NPC that drives an IControlsUi panel. SetInteractable shows the panel and posts a
 * prompt. Each interaction plays a sound, steps the panel's option and posts the prompt again.
 * Leaving the trigger hides the panel and cancels any held interaction. ControlsUi and
 * modifiableText are not set here, so a subclass's Start has to assign them.
 */
using UnityEngine;

public class ControlsNpc : Interactable
{
    protected AudioSource aSource;
    protected Transform ControlsUi;
    protected string modifiableText;

    protected override void Start()
    {
        aSource = gameObject.GetComponent<AudioSource>();
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        shiftMod = 5;
    }


    protected override void SetInteractable()
    {
        ControlsUi.GetComponent<IControlsUi>().init();
        interactableUiId = InteractableUi.SendInteractable(modifiableText, 0, 0);
    }

    protected override void OnInteract()
    {
        InteractableUi.RemoveInteractable(interactableUiId);
        // -1 marks that no prompt is posted.
        interactableUiId = -1;
        aSource.PlayOneShot(AudioManager.Instance.ChangingAnOptionSound);
        ControlsUi.GetComponent<IControlsUi>().changeOption();
        // Posting again keeps the prompt up, so the player can step the option repeatedly without
        // leaving.
        SetInteractable();
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            canPurchase = false;
            interactableUiId = -1;
            if (lastCoroutine != null)
            {
                StopCoroutine(lastCoroutine);
                isHoldingInteractButton = false;
                slider.fillAmount = 0;
            }

            ControlsUi.GetComponent<IControlsUi>().stop();
        }
    }
}
