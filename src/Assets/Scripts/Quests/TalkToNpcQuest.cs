/*
 * Completes once a speech bubble fires for the NPC id given at construction; the flag is saved
 * with the quest and returned by checkIfCanComplete.
 */
using System.Runtime.Serialization;

[DataContract]
public class TalkToNpcQuest : Quest
{
    [DataMember] private int _npcId;
    [DataMember] private bool TalkedToNpc;


    public TalkToNpcQuest(string _questName, string _questDescription, System.Collections.Generic.List<Item> _questBountyList, int npc_id) : base(_questName, _questDescription, _questBountyList)
    {
        SpeechBubbleTrigger.triggered += ChangeTalkedToNpc;
        _npcId = npc_id;
    }

    private void ChangeTalkedToNpc(int _npcId)
    {
        // this._npcId is the stored id; the bare name is the event's argument.
        if (this._npcId == _npcId)
        {
            TalkedToNpc = true;
        }
    }

    public override bool checkIfCanComplete(bool forTracking)
    {
        return TalkedToNpc;
    }
}
