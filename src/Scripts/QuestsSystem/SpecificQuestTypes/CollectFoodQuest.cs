/*
 * Passes only the name, description and bounty to the base and keeps the base checkIfCanComplete,
 * which throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectFoodQuest : Quest
{
    public CollectFoodQuest(string _questName, string _questDescription, List<Item> _questBountyList, int id) : base(_questName, _questDescription, _questBountyList)
    {

    }
}
