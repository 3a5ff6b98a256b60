 /*
  * Sells the bank unlock. Interacting raises the static unlocked event with true, which BankShop
  * uses to enable itself, and disables this slot's collider so it cannot be bought again;
  * ResetThis reverses both. LoadData reapplies the saved flag through the same path, so the bank
  * follows the save.
  */
 using UnityEngine;
 
public class BankSlot : UpgradeSlot, IResetable, ILoadSave
{
    private bool isUnlocked;
    public delegate void OnUnlockBank(bool unlock);
    public static event OnUnlockBank unlocked;
    protected override void Start()
    {
        shiftModText = GameManager.instance.shiftModifiableText;
        shiftMod = -1;
        slider = GameManager.instance.InteractESlider;
    }
    protected override void SetInteractable()
    {
        interactableUiId = InteractableUi.SendInteractable("Unlock Bank",0,20);
    }
    

    protected override void OnInteract()
    {
        UnlockBank(true);
    }
    private void UnlockBank(bool unlock){

        //The Collider of the bank npc gets activated and deactivated after the bank is reset
        if(unlock){
            isUnlocked = true;
            base.GetComponent<Collider2D>().enabled = false;
        } else {
            isUnlocked = false;
            base.GetComponent<Collider2D>().enabled = true;
        }
        // Raised for locking as well as unlocking, so subscribers must handle false.
        unlocked?.Invoke(unlock);
    }

    public void ResetThis()
    {
        UnlockBank(false);
    }

    public void StandartStats()
    {
    }

    public void LoadData(DataToLoadSave data)
    {
        isUnlocked = data.bankUnlocked;
        UnlockBank(isUnlocked);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.bankUnlocked = isUnlocked;
    }
}
