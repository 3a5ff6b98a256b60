/*
 * One quest row on the table: SetQuest fills its texts, Update shows a can-complete badge each
 * frame, and choosing the row marks the quest active and raises the static OnQuestClicked event
 * that QuestsManager listens to.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

public class UiTableQuest : MonoBehaviour
{
    public Quest thisQuest;
    [SerializeField] private TextMeshProUGUI questName;
    [SerializeField] private TextMeshProUGUI questDescription;
    [SerializeField] private TextMeshProUGUI questBounty;
    [SerializeField] private Transform chosen;
    
    [SerializeField] private Transform CanCompleteQuest;
    public static event OnQuestChoose OnQuestClicked;

    public delegate void OnQuestChoose(Quest quest);
    
    /// <summary>
    /// thisQuest must be set by SetQuest first; the tracking check leaves the inventory untouched.
    /// </summary>
    void Update()
    {
        if (thisQuest.checkIfCanComplete(true))
        {
            CanCompleteQuest.gameObject.SetActive(true);
            return;
        }
        
        CanCompleteQuest.gameObject.SetActive(false);
        
    }
    
    
    public void OnClick()
    {
        // Clicks on an already active quest are ignored.
        if (thisQuest.IsActive)
        {
            return;
        }

        Clicked();
    }

    public void Clicked()
    {
        // IsActive is set before the event fires, so listeners see the quest as active.
        thisQuest.IsActive = true;
        chosen.gameObject.SetActive(true);
        OnQuestClicked?.Invoke(thisQuest);
    }

    public void Deactivate()
    {
        thisQuest.IsActive = false;
        chosen.gameObject.SetActive(false);
    }
    public void SetQuest(Quest quest)
    {
        thisQuest = quest;
        questName.text = quest.QuestName;
        questDescription.text = quest.QuestDescription;
        questBounty.text = quest.getBountyText();
    }

    public void DeleteQuest()
    {
        Destroy(gameObject);
    }
}
