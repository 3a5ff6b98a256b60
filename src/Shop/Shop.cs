/*
 * Keeps the list of unlocked weapon indices, appending each index sent by BuyWeaponSlot.OnUnlock,
 * and persists it together with a three-int LvLInformation array. StandartStats adds index 1
 * unless LoadData has set loaded. SetItems clears that flag, so the default is skipped only until
 * SetItems next runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shop : MonoBehaviour, IResetable, ILoadSave
{
    public List<int> weaponUnlocked = new();
    private List<ShopSlot> Slots = new();
    private int[] LvLInformation = new int[3];
    private int lastRnd;
    private bool loaded = false;
    private void UnlockAWeapon(int WeaponUnlocked)
    {
        weaponUnlocked.Add(WeaponUnlocked);
    }
    private void Start()
    {
        BuyWeaponSlot.OnUnlock += UnlockAWeapon;
        StandartStats();
    }
    public void ResetThis()
    {
        weaponUnlocked.Clear();
        StandartStats(); 
    }
    public void StandartStats()
    {
        if(!loaded){weaponUnlocked.Add(1);}
        SetItems(false);
    }
    public void SetItems(bool fromPlayerBuy)
    {
        loaded = false;
    }
    public void LoadData(DataToLoadSave data)
    {
        loaded = true;
        // Takes the saved list by reference rather than copying it.
        weaponUnlocked = data.WeaponsUnlocked;
        LvLInformation = data.LvLInformation;
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.WeaponsUnlocked = weaponUnlocked;
        data.LvLInformation = LvLInformation;
    }
}
