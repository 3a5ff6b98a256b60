/*
 * Handles the one-time farm unlock. Interacting hides the first child and disables the collider,
 * so the prompt cannot be used again. The unlocked flag is saved and restored through Unlock, and
 * ResetThis calls Unlock(false) to turn the child and the collider back on.
 */
using UnityEngine;


public class FarmUnlockShop : Interactable, ILoadSave, IResetable
{
    private bool isUnlocked = false;

    protected override void Awake()
    {
        base.Awake();
        shiftMod = -1;
    }

    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable("Unlock Farm!", 0, 20);
    }

    protected override void OnInteract()
    {
        Unlock(true);
    }

    /// <summary>
    /// Shared by interaction, loading and reset; false restores the child and collider and clears
    /// the flag.
    /// </summary>
    private void Unlock(bool unlock)
    {
        if (unlock)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            isUnlocked = true;
            GetComponent<Collider2D>().enabled = false;
        }
        else
        {
            isUnlocked = false;
            transform.GetChild(0).gameObject.SetActive(true);
            GetComponent<Collider2D>().enabled = true;
        }
    }

    public void LoadData(DataToLoadSave data)
    {
        Unlock(data.farmUnlocked);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.farmUnlocked = isUnlocked;
    }

    public void ResetThis()
    {
        Unlock(false);
    }

    public void StandartStats()
    {
    }
}
