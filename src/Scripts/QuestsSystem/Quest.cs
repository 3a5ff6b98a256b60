/*
 * Serializable base for quests. Name, giver, description, reward items, id and active flag are
 * kept in DataContract members and read through properties. Subclasses pass the shared data to the
 * protected constructor and override checkIfCanComplete; the base version throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class Quest
{
    [DataMember]private string questName;
    public string QuestName { get { return questName; } }
    [DataMember]private string questGiver;
    public string QuestGiver { get { return questGiver; } }
    [DataMember]private string questDescription;
    public string QuestDescription { get { return questDescription; } }
    [DataMember]private List<Item> questBountyList;
    [DataMember] private int id;
    public int Id { get { return id; } set { id = value; } }
    [DataMember] private bool isActive;
    public bool IsActive { get { return isActive; } set { isActive = value; } }

    public ToolTipInformation getToolTipInformation()
    {
        // The tooltip shows the name and description with an empty line list.
        return new ToolTipInformation(QuestName, new List<string>(), questDescription, -1);
    }
    public List<Item> QuestBountyList { get { return questBountyList; } }
    /// <summary>
    /// Groups rewards by GetName in first-seen order and counts them, e.g. two items named A and
    /// one named B give the entries 2xA and 1xB. An empty list returns an empty string.
    /// </summary>
    public string getBountyText()
    {
        List<string> itemStrings = new List<string>();
        List<int> itemAmount = new List<int>();
        foreach (Item item in QuestBountyList)
        {
            if (itemStrings.Contains(item.GetName()))
            {
                itemAmount[itemStrings.IndexOf(item.GetName())] += 1;
                continue;
            }
            itemStrings.Add(item.GetName());
            itemAmount.Add(1);
        }
        string bounty = "";
        for (int i = 0; i < itemStrings.Count; i++)
        {
            if (i == itemStrings.Count - 1)
            {
                bounty += $"Bounty: {itemAmount[i]}x{itemStrings[i]}";
            }
            else
            {
                bounty += $"{itemAmount[i]}x{itemStrings[i]}, ";
            }
        }
        
        return bounty;
    }
    protected Quest(string _questName,string _questDescription,List<Item> _questBountyList)
    {
        questName = _questName; 
        questDescription = _questDescription;
        questBountyList = _questBountyList; 
    }
    /// <summary>
    /// Must be overridden, since calling the base always throws.
    /// </summary>
    public virtual bool checkIfCanComplete(bool forTracking)
    {
        throw new Exception("Cant complete a quest that did not get Set to a quest! Try to build the A sub class of the quest with a constructor!");
    }
}
