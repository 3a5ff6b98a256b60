/*
 * Runs the quest loop between the quest table, the player's quest panel and the inventory. Picking
 * a table row raises UiTableQuest.OnQuestClicked, which makes that quest the single active one and
 * spawns its panel, and Update then polls it each frame for the completion marker.
 * TryCompleteQuest consumes the quest's items, grants its bounty, frees its slot, queues a popup
 * and passes the new completion count to QuestsManaging, which adds fixed quests at certain counts
 * and random ones from the seventh on. QuestsDone and the table's quests go to and come from the
 * save data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using Random = UnityEngine.Random;

public class QuestsManager : MonoBehaviour, ILoadSave
{
    [SerializeField] Transform UiQuestsHolder;
    [SerializeField] Transform PlayerUiQuestPf;
    [SerializeField] Transform QuestCompletePf;
    [SerializeField]  QuestsTable questTable;
    private PlayerInventory _inventory;
    [SerializeField] Transform CanCompleteQuestMarker;
    [SerializeField] private Transform QuestCompleteHolder;
    List<Quest> queuedCompletes = new();
    /// <summary>
    /// Matches the four slots of QuestsTable.Quest; TryCompleteQuest indexes that array up to this
    /// count.
    /// </summary>
    private const int MaxQuests = 4;
    [SerializeField] private Transform NoQuestsAvailableError;
    private Transform activeQuestobject;
    private Quest activeQuest;
    private int QuestsDone;
    [SerializeField] private CraftingTable table;
    private bool loaded;
    private Transform lastCompletedPf;

    public static event OnQuestComplete completedQuest;

    public delegate void OnQuestComplete();
    public static QuestsManager Instance { get; private set; }

    /// <summary>
    /// Called with QuestsDone after each completion. Builds a bounty pool from the loot manager's
    /// collectable items, adding the same objects (ChestMod and ExtraStatsHolder items get SetItem
    /// called on them first), then adds a fixed quest when the count is 3, 4, 5, 7 or 8.
    /// </summary>
    void QuestsManaging(int Quests)
    {
        Debug.Log(Quests);
        List<Item> items = new List<Item>();
        foreach (var i in (LootManager.instance.collectableItems))
        {
            if (i.itemType == Item.Itemtype.ChestMod)
            {
                i.SetItem(Item.Itemtype.ChestMod);
            }

            if (i.itemType == Item.Itemtype.ExtraStatsHolder)
            {
                i.SetItem(Item.Itemtype.ExtraStatsHolder);
            }

            items.Add(i);
        }
        switch (Quests)
        {
            case 3://Mining
            {
                string questname = "Mining for Iwan";
                string questDescription = "Mine 10 stones and deliver them to the quests table";
                // Fixed quests at counts 3 to 5 reward a set recipe, indexes 1 to 3 of
                // CraftingTable.GlobalRecipes.
                List<Item> bounties = new List<Item> { new Recipe(CraftingTable.GlobalRecipes[1].Item1, CraftingTable.GlobalRecipes[1].Item2)};
                addQuest(new MiningQuest(questname, questDescription, bounties, 10, 0));
                break;
            } 
            case 4://Wood
            {
                string questname = "Wood cutting for Iwan";
                string questDescription = "Get 10 wood and deliver them to the quests table";
                List<Item> bounties = new List<Item> { new Recipe(CraftingTable.GlobalRecipes[2].Item1, CraftingTable.GlobalRecipes[2].Item2) };
                addQuest(new CollectWoodQuest(questname, questDescription, bounties, 10));
                break;
            }
            case 5://Herbs
            {
                string questname = "Collect Herb for Iwan";
                string questDescription = "Get 10 blue herbs and deliver them to the quests table";
                List<Item> bounties = new List<Item> { new Recipe(CraftingTable.GlobalRecipes[3].Item1, CraftingTable.GlobalRecipes[3].Item2)};
                addQuest(new CollectHerbsQuest(questname, questDescription, bounties, 10, 0));
                break;
            }
            case 7:
            {
                string questname = "Kill enemies";
                string questDescription = "Kill 50 Enemies while this quest is active";
                List<Item> bounties = getRandomBounty(items);
                addQuest(new KillEnemiesQuest(questname, questDescription, bounties, 50));
                break;
            }
            case 8:
            {
                string questname = "Kill Bosses";
                string questDescription = "Kill 10 Bosses while this quest is active";
                List<Item> bounties = getRandomBounty(items);
                addQuest(new KillBossesQuest(questname, questDescription, bounties, 10));
                break;
            }
        }

        // From the seventh completion on, extra random quests fill part of the free table space;
        // slots are counted after any fixed quest above was added.
        if (Quests >= 7)
        {
            int activeQuests = 0;
            for (int i = 0; i < questTable.Quest.Length; i++)
            {
                if (questTable.Quest[i] != null)
                {
                    activeQuests++;
                }
            }

            int howMuch;
            // Random.Range with ints excludes its max. With no quests on the table this rolls 1 to
            // 3; with 2 it rolls 0 or 1; with 4 it is Range(0, 0), which gives 0, so nothing extra
            // is added.
            if (activeQuests == 0)
            {
                howMuch = Random.Range(1, MaxQuests - activeQuests);
            }
            else
            {
                howMuch = Random.Range(0, MaxQuests - activeQuests);
            }

            // Unused recipes join the pool only for these random quests, after a fixed quest's
            // bounty was already drawn.
            foreach (var i in table.GetRecipesNotUsed())
            {
                items.Add(new Recipe(i.Item1, i.Item2));
            }
            for (int i = 0; i < howMuch; i++)
            {
                // Rolls 0 to 5, one per quest type; each amount below rolls 10 to 19.
                switch (Random.Range(0,6))
                {
                    case 0:
                    {
                        int howMuchWood = Random.Range(10,20);
                        string questname = "Wood cutting for Iwan";
                        string questDescription = $"Get {howMuchWood} wood and deliver them to the quests table";
                        addQuest(new CollectWoodQuest(questname, questDescription, getRandomBounty(items), howMuchWood));
                        break;
                    }
                    case 1:
                    {
                        int howMuchBlueHerbs = Random.Range(10,20);
                        string questname = "Collect Herb for Iwan";
                        string questDescription = $"Get {howMuchBlueHerbs} blue herbs and deliver them to the quests table";
                        addQuest(new CollectHerbsQuest(questname, questDescription, getRandomBounty(items), howMuchBlueHerbs, 0));
                        break;
                    }
                    case 2:
                    {
                        int howmuchEnemies = Random.Range(10,20);
                        string questname = "Kill enemies";
                        string questDescription = $"Kill {howmuchEnemies} Enemies while this quest is active";
                        addQuest(new KillEnemiesQuest(questname, questDescription, getRandomBounty(items), howmuchEnemies));
                        break;
                    }
                    case 3:
                    {
                        int howMuchBosses = Random.Range(10,20);
                        string questname = "Kill Bosses";
                        string questDescription = $"Kill {howMuchBosses} Bosses while this quest is active";
                        addQuest(new KillBossesQuest(questname, questDescription, getRandomBounty(items), howMuchBosses));
                        break;
                    }
                    case 4:
                    {
                        int howMuchUpgrades = Random.Range(10,20);
                        string questname = "Arm yourself";
                        string questDescription = $"Go to any Shop and buy yourself {howMuchUpgrades} Upgrades!";
                        addQuest(new BuyQuest(questname, questDescription, getRandomBounty(items), howMuchUpgrades));
                        break;   
                        
                    }
                    case 5:
                    {
                        int howMuchStone = Random.Range(10,20);
                        string questname = "Mining for Iwan";
                        string questDescription = $"Mine {howMuchStone} stones and deliver them to the quests table";
                        addQuest(new MiningQuest(questname, questDescription, getRandomBounty(items), howMuchStone, 0));
                        break;  
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Draws 0 to 5 entries with replacement, so a bounty may be empty or list the same item object
    /// more than once.
    /// </summary>
    private List<Item> getRandomBounty(List<Item> itemsToGetBountyFrom)
    {
        List<Item> bounty = new List<Item>();

        int bountyCount = Random.Range(0, 6);
        
        for (int i = 0; i < bountyCount; i++)
        {
            bounty.Add(itemsToGetBountyFrom[Random.Range(0, itemsToGetBountyFrom.Count)]);
        }
        
        return bounty;
        
    }

    private void Awake()
    {
       
        Instance = this;
        // The static event is hooked here and unhooked in OnDestroy, so a destroyed manager is not
        // left in its invocation list.
        UiTableQuest.OnQuestClicked += addQuestToPlayer;
        // The no-quests notice starts visible; addQuest hides it.
        NoQuestsAvailableError.gameObject.SetActive(true);
    }

    
    void Start()
    {
        _inventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
    }

    private void OnDestroy()
    {
        UiTableQuest.OnQuestClicked -= addQuestToPlayer;
    }

    public void addQuest(Quest quest)
    {
        questTable.AddQuestToTable(quest);
        NoQuestsAvailableError.gameObject.SetActive(false);
    }

    /// <summary>
    /// addQuest must run first because it sets quest.Id, which indexes the table row. Clicked then
    /// marks the quest active and raises OnQuestClicked, which calls addQuestToPlayer again, so the
    /// panel from the direct call is destroyed and rebuilt.
    /// </summary>
    public void addQuestAndSelectIt(Quest quest)
    {
        addQuest(quest);
        addQuestToPlayer(quest);
        questTable.Quest[quest.Id].Clicked();
    }
    
    /// <summary>
    /// Polls with forTracking true, so the marker check never removes items.
    /// </summary>
    void Update()
    {
       if (activeQuest == null)
       {
           CanCompleteQuestMarker.gameObject.SetActive(false);
           return;
       }
       if (activeQuest.checkIfCanComplete(true))
       {
           CanCompleteQuestMarker.gameObject.SetActive(true);
           return;
       }
           CanCompleteQuestMarker.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing without an active quest or while its check fails. The false call is the one
    /// that removes collected items or unhooks kill counters, so it runs before the bounty is
    /// granted.
    /// </summary>
    public void TryCompleteQuest()
    {
        if (activeQuest == null)
        {
            return;
        }

        if (!activeQuest.checkIfCanComplete(false))
        {
            return;
        }

        foreach (var i in activeQuest.QuestBountyList)
        {
            _inventory.AddItem(i);
        }
        questTable.RemoveQuestFromTable(activeQuest.Id);
        // activeQuest is passed now, before it is cleared below; the coroutine runs up to its
        // first yield at once.
        StartCoroutine(QuestCompleteAnimation(activeQuest));
        QuestsDone++;
        completedQuest?.Invoke();
        activeQuest = null;
        
        // If every slot is empty the notice is shown; QuestsManaging below hides it again if it
        // adds a quest.
        int nullQuests = 0;
        for (int i = 0; i < MaxQuests; i++)
        {
            if (questTable.Quest[i] == null)
            {
                nullQuests++;
            }
            
        }

        if (nullQuests == MaxQuests)
        {
            NoQuestsAvailableError.gameObject.SetActive(true);
        }
        Destroy(activeQuestobject.gameObject);
        // E.g. the third completion gives QuestsDone 3 and adds the mining quest.
        QuestsManaging(QuestsDone);
    }

    
    /// <summary>
    /// Shows one popup at a time for 5 seconds. A completion arriving meanwhile is queued; when a
    /// popup ends, the last queued quest is shown next. With A showing and B then C completing, C
    /// appears after A, then B.
    /// </summary>
    IEnumerator QuestCompleteAnimation(Quest quest)
    {
        if(lastCompletedPf!= null)
        {
            Debug.Log("Addedquest");
            queuedCompletes.Add(quest);
            yield break;
        }
        lastCompletedPf =  Instantiate(QuestCompletePf, QuestCompleteHolder);
        lastCompletedPf.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = quest.getBountyText();
        lastCompletedPf.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = quest.QuestName;
        yield return new WaitForSeconds(5);
        // A quest shown from the queue is dropped from it here, after its own 5 seconds.
        if (queuedCompletes.Contains(quest))
        {
            queuedCompletes.Remove(quest);
        }
        Destroy(lastCompletedPf.gameObject);
        lastCompletedPf = null;
        if (queuedCompletes.Count > 0)
        {
            int last = queuedCompletes.Count-1;
            StartCoroutine(QuestCompleteAnimation(queuedCompletes[last]));
        }
    }
    /// <summary>
    /// Makes quest the only selected one: clears IsActive on every other table row, so only this
    /// quest counts kills, and replaces the player panel. The quest's own IsActive is set by
    /// UiTableQuest.Clicked before the event arrives.
    /// </summary>
    private void addQuestToPlayer(Quest quest)
    {
        if (activeQuestobject != null)
        {
            Destroy(activeQuestobject.gameObject);
        }
        foreach (var i in questTable.Quest)
        {
            if (i == null)
            {
                continue;
            }
            if (i.thisQuest != quest)
            {
                i.Deactivate();
            }
        }

        activeQuest = quest;
        activeQuestobject = Instantiate(PlayerUiQuestPf, UiQuestsHolder);
        activeQuestobject.GetComponent<PlayerQuestUi>().SetQuest(quest);
        activeQuestobject.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = quest.QuestName;
    }

    /// <summary>
    /// Restores QuestsDone, then re-adds saved quests in order so they take slots 0, 1, 2 and so
    /// on; the one saved as active is also selected. The list is cleared afterwards.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        QuestsDone = data.QuestsDone;
        for (int i = 0; i < data.questList.Count; i++)
        {
            if (data.questList[i].IsActive)
            {
                addQuestAndSelectIt(data.questList[i]);
            }
            else
            {
                addQuest(data.questList[i]);
            }
        }
        data.questList.Clear();
    }

    /// <summary>
    /// Empty slots are skipped, so quests in slots 0 and 2 are saved as a two-entry list and reload
    /// into slots 0 and 1.
    /// </summary>
    public void SaveData(ref DataToLoadSave data)
    {
        data.questList.Clear();
        data.QuestsDone = QuestsDone;
        for (int i = 0; i < questTable.Quest.Length; i++)
        {
            if (questTable.Quest[i] != null)
            {
                data.questList.Add(questTable.Quest[i].thisQuest);
            }
        }
    }
}
