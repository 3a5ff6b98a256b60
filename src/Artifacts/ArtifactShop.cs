/*
 * Manages ten artifact slots, one per child of this object, and the three artifacts that can be
 * active at once. Children whose index is unlocked get an ArtifactSlot component. ArtifactSlot
 * raises a static activate event that lands in activateArtifact, which fills a three-entry ring
 * and its UI slots and deactivates the oldest entry when the ring is full. A swap counter locks
 * all slots after three manual activations until ResetThis runs. LoadData and SaveData move the
 * unlocked flags, the swap count and each slot's own data through DataToLoadSave.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using Unity.VisualScripting;

public class ArtifactShop : MonoBehaviour, IResetable, ILoadSave
{
    /// <summary>
    /// Pending unlocks by child index; RefreshArtifacts clears a flag once it has attached that
    /// slot.
    /// </summary>
    bool[] unlockedArtifacts = Enumerable.Repeat(false, 10).ToArray();
    ArtifactSlot[] artiSlots = new ArtifactSlot[10];
    /// <summary>
    /// Ring of active artifacts; activatedArtifacts is the next position to fill and wraps from 3
    /// to 0.
    /// </summary>
    ArtifactSlot[] activatedList = new ArtifactSlot[3];
    ArtifactUiSlot[] UiSlots = new ArtifactUiSlot[3];
    DataToLoadSave data;
    int activatedArtifacts;
    bool loaded;
    [SerializeField] Transform UiArtifacts;
    int swapped;

    private void Awake()
    {
        ArtifactSlot.activate += activateArtifact;
        // When LoadData ran before Awake, its counters and slots are kept and the reset is skipped
        // this once.
        if (loaded)
        {
            loaded = false;
            return;
        }
        swapped = 0;
        activatedArtifacts = 0;
        RefreshArtifacts();
    }

    private void OnDestroy()
    {
        ArtifactSlot.activate -= activateArtifact;
    }

    public void RefreshUiText()
    {
        for(int i = 0; i < 3; i++)
        {
            if(activatedList[i] != null)
            {
                UiSlots[i].SetToolTipText(activatedList[i].getToolTip(), WeaponEquipAssets.Instance.ArtifactSprites[activatedList[i].getWhichArtifact()]);
                UiSlots[i].StopToolTip();
            }
        }
    }

    void activateArtifact(int whichArtifact, bool FromLoad)
    {
        if(!FromLoad)
        {
            swapped++;
        }
        // The UI panel is enabled on the first activation, and its first three children are cached
        // as the tooltip slots.
        if(!UiArtifacts.gameObject.activeSelf)
        {
            UiArtifacts.gameObject.SetActive(true);
            int c = 0;
            foreach (Transform child in UiArtifacts)
            {
                if(c == 3)
                {
                    break;
                }
                UiSlots[c] = child.GetComponent<ArtifactUiSlot>();
                c++;
            }
        }
        // Example: after artifacts 2, 5 and 7 fill positions 0 to 2, activating 4 wraps to
        // position 0, deactivates 2 and puts 4 in its place.
        if (activatedArtifacts == 3)
        {
            activatedArtifacts = 0;
        }
        if (activatedList[activatedArtifacts] != null)
        {
            activatedList[activatedArtifacts].Activate(false);
            if(swapped >= 3)
            {
                activatedList[activatedArtifacts].changeInteractForArtiShop(false);
            }
            UiSlots[activatedArtifacts].StopToolTip();
        }
        activatedList[activatedArtifacts] = artiSlots[whichArtifact];
        artiSlots[whichArtifact].Activate(true);
        UiSlots[activatedArtifacts].SetToolTipText(artiSlots[whichArtifact].getToolTip(), WeaponEquipAssets.Instance.ArtifactSprites[whichArtifact]);
        activatedArtifacts++;
        // Only the third manual activation triggers the lock; activations from a load do not
        // count.
        if (swapped == 3)
        {
            for (int x = 0; x < 10; x++)
            {
                if (artiSlots[x] != null)
                {
                    artiSlots[x].changeInteractForArtiShop(false);
                }
            }
        }
    }

    public void AddArtifact(int whichArtifact, bool load)
    {
        unlockedArtifacts[whichArtifact] = true;
        RefreshArtifacts();
        if(load)
        StartCoroutine(lwoad());
    }

    /// <summary>
    /// Waits until a later frame, then gives the stored save data to each slot that has not loaded
    /// yet.
    /// </summary>
    IEnumerator lwoad()
    {
        yield return new WaitForSeconds(0f);
        for (int i = 0; i < 10; i++)
        {
            if (artiSlots[i] != null && !artiSlots[i].isLoaded )
            {
                artiSlots[i].LoadData(data);
            }
        }
    }

    private void RefreshArtifacts()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if(!unlockedArtifacts[i])
            {
                i++;
                continue;
            }
            // Clearing the flag after adding the component keeps a later call from adding a second
            // ArtifactSlot to the same child.
            var art = child.AddComponent<ArtifactSlot>();
            art.SetArtifact(i, this);
            artiSlots[i] = art;
            unlockedArtifacts[i] = false;
            i++;
        }
    }

    public void ResetThis()
    {
        for (int i = 0; i < 10; i++)
        {
            if (artiSlots[i] != null)
            {
                artiSlots[i].changeInteractForArtiShop(true);
            }
        }
        swapped = 0;
    }

    public void StandartStats()
    {
    }

    public void LoadData(DataToLoadSave data)
    {
        this.data = data;
        loaded = true;
        // The array is assigned, not copied, so the flag clearing in RefreshArtifacts also changes
        // data.ArtifactsActive.
        unlockedArtifacts = data.ArtifactsActive;
        swapped = data.swapped;
        RefreshArtifacts();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        for (int i = 0; i < 10; i++)
        {
            // A slot exists only for an unlocked artifact, so ArtifactsActive records unlocks, not
            // the three active ones.
            if (artiSlots[i] != null)
            {
                artiSlots[i].SaveData(ref data);
                data.ArtifactsActive[i] = true;
                continue;
            }
            data.ArtifactsActive[i] = false;
        }
        data.swapped = swapped;
    }
}
