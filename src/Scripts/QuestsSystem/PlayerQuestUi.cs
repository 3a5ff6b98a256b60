/*
 * Shows the assigned quest's tooltip while the mouse is over this object's collider and removes it
 * on exit; SetQuest must run first.
 */
using UnityEngine;

public class PlayerQuestUi : MonoBehaviour
{
    private Quest quest;
    private Transform _toolTip;
    public void SetQuest(Quest quest)
    {
        this.quest = quest;
    }

    private void OnMouseEnter()
    {
        _toolTip = ToolTipManager.Instance.initToolTip(quest.getToolTipInformation());
    }

    private void OnMouseExit()
    {
        if (_toolTip == null) return;
        ToolTipManager.Instance.stopToolTip(_toolTip);
    }
}
