/*
 * Completes once any portal is entered: the constructor hooks Portal.OnEnter to latch a persisted
 * flag, which checkIfCanComplete returns for both tracking and hand-in calls, whether or not the
 * quest is selected.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class StartQuest :Quest

{
    [DataMember] private bool enteredDungeon;

    public StartQuest(string _questName, string _questDescription, List<Item> _questBountyList) : base(_questName, _questDescription, _questBountyList)
    {
        Portal.OnEnter += ChangeEnteredDungeon;
    }

    private void ChangeEnteredDungeon()
    {
        enteredDungeon = true;
    }

    public override bool checkIfCanComplete(bool forTracking)
    {
        return enteredDungeon;
    }
}
