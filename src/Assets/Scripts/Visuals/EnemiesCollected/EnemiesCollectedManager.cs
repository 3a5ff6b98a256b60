using System.Collections.Generic;
using UnityEngine;

public class EnemiesCollectedManager : MonoBehaviour, ILoadSave
{
    [SerializeField] List<Sprite> allEnemiesList = new List<Sprite>();

    private List<int> enemiesCollected = new List<int>();


    private List<EnemyCollected> EnemyCollecterList = new List<EnemyCollected>();

    [SerializeField] private Transform EnemyHolderPf;

    private void Awake()
    {
        Enemy.enemySeen += CheckUnlocked;
        enemiesCollected.Add(0);
        enemiesCollected.Add(1);
        enemiesCollected.Add(2);
        enemiesCollected.Add(3);
        enemiesCollected.Add(4);
        enemiesCollected.Add(5);
        enemiesCollected.Add(6);
        enemiesCollected.Add(7);
        enemiesCollected.Add(8);
        enemiesCollected.Add(9);
        enemiesCollected.Add(10);
        enemiesCollected.Add(11);
        enemiesCollected.Add(12);
        enemiesCollected.Add(13);
        SetCollectors();
    }

    private void OnDestroy()
    {
        Enemy.enemySeen -= CheckUnlocked;
    }

    public void CheckUnlocked(int whichEnemy)
    {
        if (EnemyCollecterList[whichEnemy].getUnlocked()) return;
        EnemyCollecterList[whichEnemy].Unlock();
    }

    private void SetCollectors()
    {
        foreach (int i in enemiesCollected) {
            ToolTipInformation ttInfo = null;
            switch (i) {
                case 0: // Skeleton
                    ttInfo = new ToolTipInformation(enemyName: "Skeleton",
                        effectName: new List<string> { "good against: Scythe and Pets" }, moreInfo:
                        "one of the most seen entities in the dark side, it is said they once were villagers");
                    break;
                case 1:
                    ttInfo = new ToolTipInformation(enemyName: "Flame Juggler",
                        effectName: new List<string> { "good against: Sword, Spear and Whip" }, moreInfo:
                        "The Flame Juggler fuels its power with anima resulting in strong abilities");
                    break;
                case 2:
                    ttInfo = new ToolTipInformation(enemyName: "Syphon",
                        effectName: new List<string> { "good against: Hand, Pets and debuffs" }, moreInfo:
                        "Syphons use their modern guns to extract anima out of the mountains");
                    break;
                case 3:
                    ttInfo = new ToolTipInformation(enemyName: "Jumpers",
                        effectName: new List<string> { "good against: Hand, Sword and Spear" }, moreInfo:
                        "Jumpers used to be in the overworld, but after some unknown reasons they started attacking the villagers, and we locked them away");
                    break;
                case 4:
                    ttInfo = new ToolTipInformation(enemyName: "Flesh Eye",
                        effectName: new List<string> { "good against: Hand and Bow" }, moreInfo:
                        "Nobody knows where they came from, there is a myth about their eyes coming from something way taller...");
                    break;
                case 5:
                    ttInfo = new ToolTipInformation(enemyName: "Vulcanis",
                        effectName: new List<string> { "good against: Hand, Staff, Whip, Daggers and Pets" }, moreInfo:
                        "Vulcanis' are very rare occurrences found in the dark side");
                    break;
                case 6:
                    ttInfo = new ToolTipInformation(enemyName: "Spiweb",
                        effectName: new List<string> { "good against: Nunchucks and Daggers" }, moreInfo:
                        "Spiwebs are just like normal spiders... in very large and they only eat human flesh");
                    break;
                case 7:
                    ttInfo = new ToolTipInformation(enemyName: "Happy Girl",
                        effectName: new List<string> { "good against: Staff, Bow and Pets" }, moreInfo:
                        "Happy Girls are some strange creatures they don't really seem human nor anything else");
                    break;
                case 8:
                    ttInfo = new ToolTipInformation(enemyName: "Red Magnus",
                        effectName: new List<string> { "good against: Hand, Staff, Nunchucks and Daggers" },
                        moreInfo: "Red Magnus' are very Powerful mages with a magical anima source");
                    break;
                case 9:
                    ttInfo = new ToolTipInformation(enemyName: "Necromancer",
                        effectName: new List<string> { "good against: Nunchucks, Whip, Scythe and Debuffs" },
                        moreInfo:
                        "Necromancers were helping the town long times ago as doctors, but anima does a lot of stuff with villagers...");
                    break;
                case 10:
                    ttInfo = new ToolTipInformation(enemyName: "Druide",
                        effectName: new List<string> { "good against: Nothing" }, moreInfo:
                        "Druides come from the nature and went to the dark side obtaining abnormal strenght and hatred");
                    break;
                case 11:
                    ttInfo = new ToolTipInformation(enemyName: "Shadow",
                        effectName: new List<string>
                            { "good against: Hand, Spear, Whip, Daggers, Scythe and Pets" }, moreInfo:
                        "Shadows lurk down deep in the dark side you never see them coming");
                    break;
                case 12:
                    ttInfo = new ToolTipInformation(enemyName: "Golem",
                        effectName: new List<string> { "good against: Staff and Debuffs" }, moreInfo:
                        "Golems are created by Syphons when they extract anima and combine a Vulcanis with a Druide");
                    break;
                case 13:
                    ttInfo = new ToolTipInformation(enemyName: "Blue Magnus",
                        effectName: new List<string> { "good against: Staff and Debuffs" }, moreInfo:
                        "Blue Magnus' are the highest rank of Magnus' known to us");
                    break;
            }

            var enemyInfo = new System.Tuple<Sprite, ToolTipInformation>(allEnemiesList[i], ttInfo);
            var EnemiesCollector = Instantiate(EnemyHolderPf, transform).gameObject.AddComponent<EnemyCollected>();
            EnemyCollecterList.Add(EnemiesCollector);
            EnemyCollecterList[^1].SetCollector(enemyInfo, false);
        }
    }


    public void LoadData(DataToLoadSave data)
    {
        var aux = 0;
        foreach (var unlock in data.EnemiesUnlockedList) {
            if (unlock) EnemyCollecterList[aux].Unlock();
            aux++;
        }

        data.EnemiesUnlockedList.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.EnemiesUnlockedList.Clear();
        foreach (var enemyCollected in EnemyCollecterList) data.EnemiesUnlockedList.Add(enemyCollected.getUnlocked());
    }
}
