/*
 * Holds up to four quest rows, where each row's array index is its quest's Id, and opens the quest
 * panel when the player stands in the table's trigger and presses E. Opening locks shooting; E,
 * Tab, Escape or leaving the trigger close it again.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;


public class QuestsTable : MonoBehaviour
{
    public bool isActive;
    private bool canPressE;
    private bool isRepaired;
    public UiTableQuest[] Quest = new UiTableQuest[4];

    [SerializeField] private Transform QuestsTableUi;
    [SerializeField] private Transform PressETo;
    [SerializeField] private Transform QuestTableUiPf;
    [SerializeField] private Transform QuestContainer;
   
    /// <summary>
    /// Uses the first empty slot and sets quest.Id to its index; with all four taken the quest is
    /// not added.
    /// </summary>
    public void AddQuestToTable(Quest quest)
    {
        for (int i = 0; i < 4; i++)
        {
            if (Quest[i] == null)
            {
                UiTableQuest tableQuest = Instantiate(QuestTableUiPf, QuestContainer).GetComponent<UiTableQuest>();
                Quest[i] = tableQuest;
                quest.Id = i;
                tableQuest.SetQuest(quest);
                return;
            }
        }
    }

    /// <summary>
    /// id must name a filled slot; the row is destroyed and the slot freed for the next
    /// AddQuestToTable.
    /// </summary>
    public void RemoveQuestFromTable(int id)
    {
        Quest[id].DeleteQuest();
        Quest[id] = null;
    }
    private void Awake()
    {
        ActivateTable();
    }

    public void ActivateTable()
    {
        isRepaired = true;
        PressETo.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Press E To open Mission Table";
    }
    void OnTriggerEnter2D(Collider2D col) 
    {
        if (col.tag == "Player") 
        {
            canPressE = true;
            PressETo.gameObject.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canPressE = false;
            PressETo.gameObject.SetActive(false);
            if (isActive)
            {
                GameManager.instance.LockShoot(false);
                QuestsTableUi.gameObject.SetActive(false);
                isActive = false;
            }
        }
    } 

    /// <summary>
    /// Takes the current state and flips it, so every caller passes isActive.
    /// </summary>
    private void OnChange(bool isActive)
    {
        this.isActive = !isActive;
        if (this.isActive)
        {
            GameManager.instance.LockShoot(true);
        }
        else
        {
            GameManager.instance.LockShoot(false);
        }
        
        PressETo.gameObject.SetActive(!this.isActive);
        QuestsTableUi.gameObject.SetActive(this.isActive);
        
    }

    /// <summary>
    /// Input is ignored until the table is repaired, which Awake does, and while the player is
    /// outside the trigger.
    /// </summary>
    void Update()
    {
        if (!isRepaired)
        {
            return;
        }
        if (!canPressE)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            OnChange(isActive);
            return;
        }

        // Tab and Escape are checked only while open, so they can only close the panel.
        if (isActive)
        {
            if(Input.GetKeyDown(KeyCode.Tab))
            {
                OnChange(isActive);
               return;
            }
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                OnChange(isActive);
               
            }
        }
    }
}
