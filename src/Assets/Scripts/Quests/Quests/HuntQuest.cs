/*
 * Declares HuntQuest in the Player.Quest.Quests namespace as a class with no members.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Player.Quest.Quests
{
    public class HuntQuest
    {
    }
}
