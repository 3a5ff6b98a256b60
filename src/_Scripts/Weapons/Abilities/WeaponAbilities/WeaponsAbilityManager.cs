/*
 * Singleton that swaps the active weapon ability. An index outside 0 to 8 only destroys the
 * current ability. A valid index destroys it, instantiates the matching prefab under this object
 * and hands the index on through setNewAbility.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class WeaponsAbilityManager : MonoBehaviour
{
    [SerializeField] private List<Transform> WeaponAbilitiesPf = new List<Transform>();
    [SerializeField] public Transform WeaponsAbilityStaticContainer;
    public static WeaponsAbilityManager Instance { get; private set; }

    private Transform activeAbility;
    private void Awake()
    {
        Instance = this;
    }

    public void ChangeWeaponAbility(int whichWeapon)
    {
        if (whichWeapon < 0 || whichWeapon >= 9)
        {
            if (activeAbility != null) { Destroy(activeAbility.gameObject); }
            return;
        }
        if (activeAbility != null)
        {
            Destroy(activeAbility.gameObject);
        }
        // The prefab list needs an entry for each valid index up to 8.
        Transform o = Instantiate(WeaponAbilitiesPf[whichWeapon], transform);
        o.GetComponent<WeaponAbility>().setNewAbility(whichWeapon);
        activeAbility = o;

    }
}
