/*
 * Builds the ability slots from this object's children and switches which one is active. Awake
 * gives each of the first six children an AbilitySlot, a sprite and a newly instantiated ability
 * prefab under playerAbilityHolder, then links the slot to its index and to this shop.
 * ActivateAAbility runs a coroutine that waits 0.1 seconds, records the index, turns that slot on
 * and turns every other slot off. While a slot is active, Update lets G reshuffle that ability's
 * targets. The active index is saved and restored through ILoadSave.
 */
using System;
using System.Collections;
using Unity.VisualScripting;
using UnityEngine;

public class AbilityShop : MonoBehaviour, ILoadSave
{
    [SerializeField] private Transform playerAbilityHolder;

    [SerializeField] private Transform
        LightningAbilityPf;

    [SerializeField] private Transform FlameRainAbilityPf;
    [SerializeField] private Transform PoisonAbilityPf;
    [SerializeField] private Transform FireBallAbilityPf;
    [SerializeField] private Transform SpawningWolfAbilityPf;
    [SerializeField] private Transform SpawningBeesAbilityPf;
    [SerializeField] private WeaponEquipAssets _assets;

    /// <summary>
    /// Index of the active child slot, or -1 when no slot is active. This value is written to the
    /// save.
    /// </summary>
    private int activeAbility;

    //this now activates and de-activates abilities depending on the which input
    public void ActivateAAbility(int which)
    {
        StartCoroutine(delay(which));
    }

    private void Update()
    {
        if (activeAbility == -1) return;
        // activeAbility doubles as a child index, so it must name one of the children that Awake
        // gave an AbilitySlot.
        if (Input.GetKeyDown(KeyCode.G)) transform.GetChild(activeAbility).GetComponent<AbilitySlot>().abilityInThisSlot.ChangeTarget();
    }

    private IEnumerator delay(int which)
    {
        yield return new WaitForSeconds(0.1f);
        // This is set only after the wait, so SaveData during those 0.1 seconds still writes the
        // previous index. An index of -1 matches no child, so every slot is deactivated.
        activeAbility = which;
        for (var i = 0; i < transform.childCount; i++)
        {
            var abilitySlot = transform.GetChild(i).GetComponent<AbilitySlot>();
            if (which == i)
                abilitySlot.ActivateThisAbility();
            else
                abilitySlot.DeactivateThisAbility();
        }
    }

    private void Awake()
    {
        activeAbility = -1;
        var i = 0;
        foreach (Transform child in transform)
        {
            // Children after the sixth get no slot. Each case number matches its sprite index in
            // _assets.AbilitySprite.
            if (i == 6) return;
            var slot = child.AddComponent<AbilitySlot>();
            slot.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = _assets.AbilitySprite[i];
            Ability tempAbility;
            switch (i)
            {
                case 0:
                    tempAbility = Instantiate(LightningAbilityPf, playerAbilityHolder).GetComponent<LightningAbility>();
                    break;
                case 1:
                    tempAbility = Instantiate(FlameRainAbilityPf, playerAbilityHolder).GetComponent<FlameRainAbility>();
                    break;
                case 2:
                    tempAbility = Instantiate(PoisonAbilityPf, playerAbilityHolder).GetComponent<PoisonAbility>();
                    break;
                case 3:
                    tempAbility = Instantiate(FireBallAbilityPf, playerAbilityHolder).GetComponent<FireBallAbility>();
                    break;
                case 4:
                    tempAbility = Instantiate(SpawningWolfAbilityPf, playerAbilityHolder).GetComponent<SpawningWolfAbility>();
                    break;
                case 5:
                    tempAbility = Instantiate(SpawningBeesAbilityPf, playerAbilityHolder).GetComponent<SpawningBeeAbility>();
                    break;
                default:
                    throw new Exception("Something went terribly wrong!");
            }

            slot.SetAbility(tempAbility, i, this);
            i++;
        }
    }

    public void LoadData(DataToLoadSave data)
    {
        // A saved -1 goes through the same delay and leaves every slot off.
        ActivateAAbility(data.whichAbilityIsActive);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.whichAbilityIsActive = activeAbility;
    }
}
