/*
 * Quest that counts UpgradeSlot.Upgraded events while it is active, and can be completed once that
 * count reaches the target amount.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class BuyQuest : Quest
{
    [DataMember] private int _amount;
    [DataMember] private int actualamount;
    public BuyQuest(string _questName, string _questDescription, List<Item> _questBountyList, int amount) : base(_questName, _questDescription, _questBountyList)
    {
        this._amount = amount;
        UpgradeSlot.Upgraded += OnIncreaseActualAmount;
    }

    
    private void OnIncreaseActualAmount()
    {
        if (!IsActive)
        {
            return;
        }
        actualamount++;
    }
    /// <summary>
    /// forTracking is not used; e.g. with a target of 3, the third counted upgrade makes this true.
    /// </summary>
    public override bool checkIfCanComplete(bool forTracking)
    {
        if (actualamount >= _amount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
