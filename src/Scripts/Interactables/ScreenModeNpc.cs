/*
 * ControlsNpc for the screen-mode panel. Start repeats the base wiring instead of calling it, then
 * sets the prompt text, a shiftMod of -1 and ScreenModeUi as the panel that interactions step.
 */
using UnityEngine;

public class ScreenModeNpc : ControlsNpc
{
    [SerializeField] private Transform ScreenModeUi;

    protected override void Start()
    {
        aSource = gameObject.GetComponent<AudioSource>();
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        modifiableText = "Change ScreenMode";
        shiftMod = -1;
        ControlsUi = ScreenModeUi;
    }
}
