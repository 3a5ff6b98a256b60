/*
 * On Awake, attaches one upgrade component to each child transform by position and sets a level
 * requirement on the first four. A child past the seventh throws.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
public class UpgradeShop : MonoBehaviour
{
    List<UpgradeSlot> upgradeSlots = new();

    private void Awake()
    {
        // Child order in the hierarchy decides which upgrade each slot gets: index 0 gold, 1 exp,
        // 2 crit, 3 attack speed, 4 double shot, 5 damage, 6 health.
        int i = 0;

        foreach (Transform item in transform)
        {
            switch (i)
            {
                case 0:
                    item.AddComponent<UpgradeGoldIncome>();
                    item.GetComponent<UpgradeGoldIncome>().LvLNeeded = 1;

                    break;
                case 1:
                    item.AddComponent<UpgradeExpIncome>();
                    item.GetComponent<UpgradeExpIncome>().LvLNeeded = 1;

                    break;
                case 2:
                    item.AddComponent<UpgradeCritPercent>();
                    // UpgradeCritPercent.Start and UpgradeAttackSpeed.Start assign LvLNeeded
                    // again. Start runs after Awake, so 7 and 14 are the values that remain.
                    item.GetComponent<UpgradeCritPercent>().LvLNeeded = 4;
                    break;
                case 3:
                    item.AddComponent<UpgradeAttackSpeed>();
                    item.GetComponent<UpgradeAttackSpeed>().LvLNeeded = 8;

                    break;
                case 4:
                    item.AddComponent<UpgradeDoubleShotPercent>();
                    break;
                case 5:
                    item.AddComponent<UpgradeDamage>();
                    break;
                case 6:
                    item.AddComponent<UpgradeHealth>();

                    break;
                default: throw new System.Exception("There is no " + i.ToString() + "th Slot");
            }
            i++;
        }
    }

}
