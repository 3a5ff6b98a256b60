/*
 * Ten-step volume bar for the channel picked by WhichVolume: 0 master, 1 effects, 2 music. Each
 * slot's first child is a lit marker. changeOption lights one more marker and tells AudioManager
 * to change that channel. After the tenth step it wraps back to the first marker only. LoadData
 * rebuilds the bar from a saved step count through changeOptionSim, which moves the markers
 * without calling AudioManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class VolumeControlsUi : MonoBehaviour, IControlsUi, ILoadSave
{
    private List<Transform> UiSlotsList = new();
    /// <summary>
    /// Index of the highest lit marker, from 0 to 9. This is the value saved.
    /// </summary>
    private int volume;
    [SerializeField] private int WhichVolume;


    private void Awake()
    {
        volume = 0;
        foreach (Transform child in transform)
        {
            UiSlotsList.Add(child);
            child.gameObject.SetActive(false);
            volume++;
            // Only slots 6 to 10 have their markers turned off, and the loop stops once the
            // eleventh child is listed. The first five markers are left untouched, which the
            // starting value of 4 below pairs with.
            if (volume < 6) continue;
            if (volume == 11) break;
            child.GetChild(0).gameObject.SetActive(false);
        }

        volume = 4;
    }

    public void init()
    {
        foreach (var trans in UiSlotsList) trans.gameObject.SetActive(true);
    }

    public void stop()
    {
        foreach (var trans in UiSlotsList) trans.gameObject.SetActive(false);
    }

    public void changeOption()
    {
        volume++;
        // Stepping past index 9 clears the first ten markers and restarts at 0. Example: from 9,
        // the next call gives volume 0 with only marker 0 lit.
        if (volume == 10)
        {
            var count = 0;
            foreach (var trans in UiSlotsList)
            {
                count++;
                if (count == 11) break;
                trans.GetChild(0).gameObject.SetActive(false);
            }

            volume = 0;
        }

        UiSlotsList[volume].GetChild(0).gameObject.SetActive(true);
        if (WhichVolume == 0) AudioManager.Instance.changeMasterAudio();
        if (WhichVolume == 1) AudioManager.Instance.changeEffectAudio();
        if (WhichVolume == 2) AudioManager.Instance.changeMusicAudio();
    }

    public void changeOptionSim()
    {
        volume++;
        if (volume == 10)
        {
            var count = 0;
            foreach (var trans in UiSlotsList)
            {
                count++;
                if (count == 11) break;
                trans.GetChild(0).gameObject.SetActive(false);
            }

            volume = 0;
        }

        UiSlotsList[volume].GetChild(0).gameObject.SetActive(true);
    }

    public void LoadData(DataToLoadSave data)
    {
        var count = 0;
        foreach (var trans in UiSlotsList)
        {
            count++;
            if (count == 11) break;
            trans.GetChild(0).gameObject.SetActive(false);
        }

        // Starts from the lowest setting, then replays the saved count through changeOptionSim.
        // Example: a saved 4 lights markers 0 to 4 without calling AudioManager.
        volume = 0;
        UiSlotsList[volume].GetChild(0).gameObject.SetActive(true);
        switch (WhichVolume)
        {
            case 0:
                count = data.MasterVolumeActivated;
                break;
            case 1:
                count = data.EffectVolumeActivated;
                break;
            case 2:
                count = data.MusicVolumeActivated;
                break;
        }


        for (var i = 0; i < count; i++)
            changeOptionSim();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        switch (WhichVolume)
        {
            case 0:
                data.MasterVolumeActivated = volume;
                break;
            case 1:
                data.EffectVolumeActivated = volume;
                break;
            case 2:
                data.MusicVolumeActivated = volume;
                break;
        }
    }
}
