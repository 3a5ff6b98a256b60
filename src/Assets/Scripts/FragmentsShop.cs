/*
 * Adds the exchange components to this object's children by position during Awake. The first child
 * gets the anima exchange, the second the experience exchange, the third the gold exchange, and
 * the fourth the weapon-stat shop opener. Children beyond the fourth get no component, so child
 * order in the hierarchy decides each slot's role.
 */
using Unity.VisualScripting;
using UnityEngine;

public class FragmentsShop : MonoBehaviour
{
    void Awake()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            switch (i)
            {
                case 0 :
                    child.AddComponent<FragmentChangeAnimaSlot>();
                    break;
                case 1:
                    child.AddComponent<FragmentChangeExpSlot>();
                    break;
                case 2:
                    child.AddComponent<FragmentChangeGoldSlot>();
                    break;
                case 3:
                    child.AddComponent<FragmentUpgradeHoldingWeaponSlot>();
                    break;
                
            }

            i++;
        }
    }
}
