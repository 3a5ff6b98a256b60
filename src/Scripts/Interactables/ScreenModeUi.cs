/*
 * Two-option panel that switches between fullscreen and windowed. Awake hides the child slots and
 * applies fullscreen, and each changeOption applies the pending mode and lights its slot's marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenModeUi : MonoBehaviour, IControlsUi
{
    private List<Transform> UiSlotsList = new();
    /// <summary>
    /// Holds the mode that the next RefreshScreen applies, which after each call is the opposite of
    /// the current mode.
    /// </summary>
    private bool whichScreen;

    public void Awake()
    {
        whichScreen = true;
        Screen.fullScreen = whichScreen;
        foreach (Transform child in transform)
        {
            UiSlotsList.Add(child);
            child.gameObject.SetActive(false);
        }

        RefreshScreen();
    }

    public void init()
    {
        foreach (var trans in UiSlotsList) trans.gameObject.SetActive(true);
    }

    private void RefreshScreen()
    {
        Screen.fullScreen = whichScreen;
        if (whichScreen)
        {
            // Slot 0's marker stands for fullscreen and slot 1's for windowed. The panel needs at
            // least two children, each with its own first child.
            UiSlotsList[1].GetChild(0).gameObject.SetActive(false);
            UiSlotsList[0].GetChild(0).gameObject.SetActive(true);
            whichScreen = !whichScreen;
        }
        else
        {
            UiSlotsList[1].GetChild(0).gameObject.SetActive(true);
            UiSlotsList[0].GetChild(0).gameObject.SetActive(false);
            whichScreen = !whichScreen;
        }
    }

    public void stop()
    {
        foreach (var trans in UiSlotsList) trans.gameObject.SetActive(false);
    }

    public void changeOption()
    {
        RefreshScreen();
    }
}
