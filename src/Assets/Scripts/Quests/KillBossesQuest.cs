/*
 * Counts boss deaths through the Enemy.bossDied event hooked in the constructor and reports
 * completion once the count reaches _amount; a successful non-tracking check unhooks the handler,
 * so counting stops after hand-in.
 */
using System.Runtime.Serialization;

[DataContract]
public class KillBossesQuest : Quest
{
    [DataMember] private int _amount;
    [DataMember] private int actualAmount;

    public KillBossesQuest(string _questName, string _questDescription, System.Collections.Generic.List<Item> _questBountyList, int amount) : base(_questName, _questDescription, _questBountyList)
    {
        _amount = amount;
        Enemy.bossDied += IncreaseAmount;
    }

    private void IncreaseAmount(bool isWorldDungeon)
    {
        // Deaths are ignored unless this quest is the selected one.
        if(!IsActive){return;}
        actualAmount++;
    }

    public override bool checkIfCanComplete(bool forTracking)
    {
        if (actualAmount >= _amount)
        {
            if (!forTracking) { Enemy.bossDied -= IncreaseAmount; }
            return true;
        }

        return false;
    }
}
