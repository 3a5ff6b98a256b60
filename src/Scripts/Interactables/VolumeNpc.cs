/*
 * ControlsNpc for one volume panel. Start repeats the base wiring, builds the prompt from the
 * serialized whichVolume text, keeps shiftMod at 5 and assigns VolumeControlsUi as the panel that
 * interactions step.
 */
using UnityEngine;

public class VolumeNpc : ControlsNpc
{
    [SerializeField] private string whichVolume;
    [SerializeField] private Transform VolumeControlsUi;

    protected override void Start()
    {
        aSource = gameObject.GetComponent<AudioSource>();
        shiftModText = GameManager.instance.shiftModifiableText;
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        modifiableText = "To Change " + whichVolume + " Volume";
        shiftMod = 5;
        ControlsUi = VolumeControlsUi;
    }
}
