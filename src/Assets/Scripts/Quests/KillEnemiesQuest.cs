/*
 * Counts enemy deaths through Enemy.enemyDied, hooked in the constructor, and completes once the
 * count reaches _amount; a successful non-tracking check unhooks the handler so no more kills are
 * counted after hand-in.
 */
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class KillEnemiesQuest : Quest
{
    [DataMember] private int _amount;
    [DataMember] private int actualAmount;

    public KillEnemiesQuest(string _questName, string _questDescription, System.Collections.Generic.List<Item> _questBountyList, int amount) : base(_questName, _questDescription, _questBountyList)
    {
        _amount = amount;
        Enemy.enemyDied += IncreaseAmount;
    }
    
    private void IncreaseAmount()
    {
        // Only kills made while the quest is selected count.
        if(!IsActive){return;}
        actualAmount++;
    }

    public override bool checkIfCanComplete(bool forTracking)
    {
        if (actualAmount >= _amount)
        {
            if (!forTracking) { Enemy.enemyDied -= IncreaseAmount; }
            return true;
        }

        return false;
    }
}
