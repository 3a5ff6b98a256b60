/*
 * Holds every value the game saves, as public fields that the load/save scripts fill and read.
 * Plain fields go through Unity's JsonUtility in one piece. Items, quests, recipes and main shop
 * items also have methods that turn each element into its own Newtonsoft JSON string and back.
 * Those strings carry the object's class name, so subclasses come back as themselves, and
 * SaveTypesBinder limits which classes a string may name. The list deserializers append to the
 * current lists, while the array deserializers overwrite fixed slots.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
[System.Serializable]
public class DataToLoadSave
{
    /// <summary>
    /// Shared by every Newtonsoft call here. TypeNameHandling.Objects writes a $type entry for each
    /// object, so a stored subclass of Item or Quest is rebuilt as that subclass, and the binder
    /// checks every such name on read. Null members are left out of the JSON and unknown members in
    /// the JSON are ignored, so a save still loads after fields are added or removed.
    /// </summary>
    private JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
    {
        NullValueHandling = NullValueHandling.Ignore,
        MissingMemberHandling = MissingMemberHandling.Ignore,
        TypeNameHandling = TypeNameHandling.Objects,
        SerializationBinder = new SaveTypesBinder()
    };
    //Controll Variables
    public List<bool> TutorialsComplete = new List<bool>();
    //Popus
    public int CurrentWorldLevelInformation;
    public bool firstNpc;
    public List<Quest> questList = new List<Quest>();
    public int QuestsDone;
    public int PopUpUiInt;
    //--------------------------------
    //PlayerStats
    public bool started;
    public bool firstLoad;

    public float MasterVolume;
    public float EffectVolume;
    public float MusicVolume;
    public bool isFullScreen;

    public int MasterVolumeActivated;
    public int EffectVolumeActivated;
    public int MusicVolumeActivated;
    //GameManager
    public bool isDay;
    //PlayerMovement
    public Vector2 playerPosition;
    //--------------------------------
    //PlayerStats
    public int currentHealth;
    public int maxHealth;
    public int Gold;
    public int lifeSteal;
    public int Thornstat;
    public int Exp;
    public int Lvl;
    public int Dmg;
    public int Defense;
    public float critPercent;
    public int petDamage;
    public int luck;
    public int Fragments;
    public int SkillPoints;
    public float DoubleShotPercent;
    public float attackSpeedMod; //in percent 
    public int ItemChestGoldMod; //in absulute 
    public float abilityPower; //in percent 
    public int animaMod; //in percent 
    public int anima; //in absulute 
    public int goldMod; //in percent 
    public int expMod; //in percent 
    public int enemySlowMod; //in percent 
    public int MovementSpeedMod; //in absulute 
    public List<int> shieldInfo = new List<int>();
    //Events
    public bool isOpened;
    //Crystals

    public int[] PIPArray = new int[6];

    //Chests
    public int amountOfItems;

    //LvLGenerator
    public int DungeonLvL;
    public int EnemyGoldDropped;
    public int EnemyExpDropped;
    public bool isBoss;

    //EnemiesOnLvL
    public int EnemyGoldMod; //Wert in %
    public int EnemyExpMod; //wert in %

    public int LastName;
    public int LastTitle;

    //HardMode
    public bool hardMode;



    //Ext Difficulty
    public int EnemyDmgMod; //In prozent  // 0 = normal //x = Prozent mehr
    public int EnemyHealthMod; //in prozent
    //dropmanager
    public int LastWeapon;
    public int LastDropInt;
    public int LastDropLuck;

    //Meta Progression
    public int highestDungeonReached;
    /// <summary>
    /// Written to the file as one Newtonsoft line per item after the chest lines; loading appends
    /// to it. Its count decides how many lines sit between the chest lines and the recipe section.
    /// </summary>
    public List<Item> ItemWorldList = new List<Item>();

    public List<Vector2> ItemWorldPos = new List<Vector2>();
    public bool KilledLastMob;
    public int resetAnima;
    public int resetAnimaMod;
    public int resetCounter;

    public int maxDungeonLvlReached;
    public int dungeonToUnlock;
    public bool activated;
    public bool MadeProgress;
    public int maxDungeonLvlReachedThisReset;
    public int HealShopNpcCost;
    public bool HealShopNpcUpgraded;
    public bool openedOnce;

    //MainshopManager
    public bool AttackSpeedisChanged;
    public bool CritIsChange;
    public bool DoubleShotIsChange;
    //PetManager
    public bool damagePetSlotUnlocked;
    public bool damagePetSlotBought;
    public bool LuckPetUnlocked;
    public bool LuckPetBought;
    public bool SupportPetUnlocked;
    public bool SupportPetBought;
    public bool ProjectilePetUnlocked;
    public bool ProjectilePetBought;
    public bool multiDmgPetUnlocked;
    public bool multiDmgPetBought;
    public bool LonelyPetUnlocked;
    public bool LonelyPetBought;
    public int TimeLeftSupportPet = 1;

    [DataMember]
    public BuffType whichBuffSupportPet;
    //Shop Stuff?
    public int BankAmount;
    public bool bankUnlocked;
    public bool farmUnlocked;
    //MainShop
    public List<int> ResourcesToSpawn = new List<int>();
    public List<Vector2> spawnedPos = new List<Vector2>();
    //Artifacts
    public bool[] ArtifactsActive = Enumerable.Repeat(false, 10).ToArray();

    //Ability
    public int whichAbilityIsActive;
    public bool firstAbilityUnlocked;
    public string firstAbilityName;
    public bool secondAbilityUnlocked;
    public string secondAbilityName;
    public bool thirdAbilityUnlocked;
    public string thirdAbilityName;
    public bool fourthAbilityUnlocked;
    public string fourthAbilityName;
    public bool fifthAbilityUnlocked;
    public string fifthAbilityName;
    public bool sixthAbilityUnlocked;
    public string sixthAbilityName;

    //ShopMapManager
    public int timerForShop;
    public bool onceForUi;
    public int swapped;

    //Achievement Controll
    public int HighestDungeonReachedForHighScoreScript;

    public int DungeonLvLAchivementReached;
    public int AnimaAchivementReached;
    public int BoughtWeaponsAchivementReached;
    public int EnemiesKilledReached;
    public int villagersTalkedTo;
    //DataBase
    public bool CanEnterBigDungeon;
    public string TimeEnteredAble;
    public bool isRepaired;

    //Skull System
    public int NextSkullDroppedAt;
    public bool droppedSkullKey;
    //SetArray
    //InventoryManager
    public Item[] ListOfItems = new Item[16];
    /// <summary>
    /// The sizes 16 for ListOfItems, 3 here and 80 for ListOfChest are fixed. The serialize and
    /// deserialize loops below hard-code them, and the save file holds exactly that many lines for
    /// each, so changing one size means changing all of these together.
    /// </summary>
    public Item[] ListOfEquipment = new Item[3];
    //ChestPopUpManager
    public Item[] ListOfChest = new Item[80];
    public int[] ListOfChestModsLvL = new int[5];
    public int[] ListOfChestModsRarity = new int[5];
    //Artis
    public List<int> whichArtifacts = new List<int>();
    public List<int> artifactsCount = new List<int>();
    public Item.Itemtype[] ItemShortCut = new Item.Itemtype[3];

    //Lists and Arrays
    public List<bool> ItemsUnlockedList = new List<bool>();
    public List<bool> EnemiesUnlockedList = new List<bool>();

    /// <summary>
    /// Indices of the BlockingObjectManager's children that were gone at save time; it reopens
    /// those on load.
    /// </summary>
    public List<int> unlockedObjects = new List<int>();



    //Player Upgrade Stuff
    public List<int> LvLUpNpcData = new List<int>();
    public List<int> UpgradedCountList = new List<int>();
    //AnimaShop
    public List<int> FirstAnimaShop = new List<int>();
    public List<int> SecondAnimaShop = new List<int>();
    public List<int> ThirdAnimaShop = new List<int>();
    public List<int> FourthAnimaShop = new List<int>();
    public List<int> FifthAnimaShop = new List<int>();
    public List<int> SixthAnimaShop = new List<int>();
    //ShopMapManager
    public List<bool> unlocked = new List<bool>();

    //MainShop Stuff
    public List<int> WeaponsUnlocked = new List<int>();
    public int[] LvLInformation = new int[3];
    public List<int> UpgradeAttackSpeedData = new List<int>();
    public List<int> UpgradeCritData = new List<int>();
    public List<int> UpgradeDoubleShotPercentCritData = new List<int>();
    public List<int> UpgradeExpIncomeData = new List<int>();
    public List<int> GoldIncome = new List<int>();
    public List<int> DamageUpgrade = new List<int>();
    public List<int> HealthUpgrade = new List<int>();
    public List<int> DefenseUpgrade = new List<int>();
    public List<int> DamagePetSlotData = new List<int>();
    public List<int> mulitDamagePetSlotData = new List<int>();
    public Item.Itemtype[] typesInFarm = new Item.Itemtype[4];

    //Skill Tree
    public List<int> firstAbilityData = new List<int>();
    public List<int> secondAbilityData = new List<int>();
    public List<int> thirdAbilityData = new List<int>();
    public List<int> fourthAbilityData = new List<int>();
    public List<int> fifthAbilityData = new List<int>();
    public List<int> sixthAbilityData = new List<int>();
    //MainShop list Storage
    public List<Item> MainShopListOfItems = new List<Item>();
    public List<int> MainShopListOfItemsPrice = new List<int>();
    //Artifacts Level Holder
    public List<int> firstArtiData = new List<int>();
    public List<int> secondArtiData = new List<int>();
    public List<int> thirdArtiData = new List<int>();
    public List<int> fourthArtiData = new List<int>();
    public List<int> fifthArtiData = new List<int>();
    public List<int> sixthArtiData = new List<int>();
    public List<int> seventhArtiData = new List<int>();
    public List<int> eigthArtiData = new List<int>();
    public List<int> ninthArtiData = new List<int>();
    public List<int> tenthArtiData = new List<int>();
    public int[] artifactsData = new int[10];

    //AchivementStuff
    public bool[] VillagersTalkedTo = new bool[40];
    //CraftingStuff
    public List<RecipeListWrapper> RecipeList = new List<RecipeListWrapper>();

    //SceneState
    public bool[] unlockedOnId = new bool[4];
    public bool[] SkullKeysDropped = new bool[4];
    public bool[] dungeonsFinishedThisReset = new bool[4];
    public bool[] WorldBlockedOpened = new bool[4];
    public DataToLoadSave()
    {
        started = false;
        firstLoad = false;
        CritIsChange = false;
        AttackSpeedisChanged = false;
    }

    /// <summary>
    /// Picks one of the ten artifact lists by index: 0 gives firstArtiData, 7 gives eigthArtiData,
    /// 9 gives tenthArtiData. Any other value, negative or 10 and above, throws, so callers must
    /// keep to 0 to 9.
    /// </summary>
    public List<int> getArtiData(int which)
    {
        switch (which)
        {
            case 0: return firstArtiData;
            case 1: return secondArtiData;
            case 2: return thirdArtiData;
            case 3: return fourthArtiData;
            case 4: return fifthArtiData;
            case 5: return sixthArtiData;
            case 6: return seventhArtiData;
            case 7: return eigthArtiData;
            case 8: return ninthArtiData;
            case 9: return tenthArtiData;
            default: throw new System.Exception("Somethign went terribly wrong ma friendo");
        }
    }


    /// <summary>
    /// Turns each world item into its own JSON string, in list order, for one line each in the save
    /// file. A null entry becomes the text null, and an empty list gives an empty result.
    /// </summary>
    public List<string> SerializeItemWorldList()
    {
        List<string> AllSerializeStrings = new List<string>();
        foreach (Item itemToSerialize in ItemWorldList)
        {
            AllSerializeStrings.Add(JsonConvert.SerializeObject(itemToSerialize, _serializerSettings));
        }
        return AllSerializeStrings;
    }

    /// <summary>
    /// Same per-element serialization for any list, used for the main shop items. The result has
    /// one string per element, in order, which DeserializeAList reads back.
    /// </summary>
    public List<string> SerializeAList<T>(List<T> ListToSerialize)
    {
        List<string> AllSerializeStrings = new List<string>();
        foreach (T listToSerialize in ListToSerialize)
        {
            AllSerializeStrings.Add(JsonConvert.SerializeObject(listToSerialize, _serializerSettings));
        }
        return AllSerializeStrings;
    }

    /// <summary>
    /// Appends one object per string to ListToPutIn without clearing it, so loading into a list
    /// that already holds entries keeps the old ones in front. A string that is not valid JSON, or
    /// whose $type the binder rejects, throws and stops the loop partway, with earlier strings
    /// already added.
    /// </summary>
    public void DeserializeAList<T>(List<string> ListToDeserialize, List<T> ListToPutIn)
    {
        foreach (string stringlist in ListToDeserialize)
        {
            ListToPutIn.Add(JsonConvert.DeserializeObject<T>(stringlist, _serializerSettings));
        }
    }
    /// <summary>
    /// Always returns exactly 16 strings, one per inventory slot, so the file layout stays fixed.
    /// An empty slot is written as null and read back as an empty slot. ListOfItems must have at
    /// least 16 elements.
    /// </summary>
    public string[] SerializeListOfItems()
    {
        string[] AllSerializeStrings = new string[16];
        for (int i = 0; i < 16; i++)
        {
            AllSerializeStrings[i] = JsonConvert.SerializeObject(ListOfItems[i], _serializerSettings);
        }
        return AllSerializeStrings;
    }

    /// <summary>
    /// One JSON string per quest, in list order, each naming the quest's class.
    /// </summary>
    public List<string> SerializeListOfQuests()
    {
        List<string> AllSerializeStrings = new List<string>();
        foreach(Quest questToSerialize in questList)
        {
            AllSerializeStrings.Add(JsonConvert.SerializeObject(questToSerialize, _serializerSettings));
        }
        return AllSerializeStrings;
    }

    /// <summary>
    /// Like the inventory: exactly 80 strings, with empty chest slots written as null.
    /// </summary>
    public string[] SerializeListOfChest()
    {
        string[] AllSerializeStrings = new string[80];
        for (int i = 0; i < 80; i++)
        {
            AllSerializeStrings[i] = JsonConvert.SerializeObject(ListOfChest[i], _serializerSettings);
        }
        return AllSerializeStrings;
    }

    /// <summary>
    /// Exactly 3 strings for the equipment slots, in slot order, matching the three strings
    /// DeserializeInventory reads.
    /// </summary>
    public string[] SerializeListOfEquipment()
    {
        string[] AllSerializeStrings = new string[3];
        for (int i = 0; i < 3; i++)
        {
            AllSerializeStrings[i] = JsonConvert.SerializeObject(ListOfEquipment[i], _serializerSettings);
        }
        return AllSerializeStrings;
    }

    /// <summary>
    /// Each recipe becomes one string holding its whole item list.
    /// </summary>
    public List<string> SerializeListOfRecipes()
    {
        List<string> AllSerializeStrings = new List<string>();
        foreach(RecipeListWrapper recipe in RecipeList)
        {
            AllSerializeStrings.Add(JsonConvert.SerializeObject(recipe, _serializerSettings));
        }
        return AllSerializeStrings;
    }

    /// <summary>
    /// Appends to RecipeList, so it must start empty to avoid repeating recipes.
    /// </summary>
    public void DeSerializeListOfRecipes(List<string> ListOfRecipes)
    {
        foreach(string recipe in ListOfRecipes)
        {
            RecipeList.Add(JsonConvert.DeserializeObject<RecipeListWrapper>(recipe, _serializerSettings));
        }
    }

    /// <summary>
    /// Appends the items in string order to ItemWorldList; the strings come from
    /// SerializeItemWorldList.
    /// </summary>
    public void DeserializeItemWorld(List<string> ListOfItemWorld)
    {
        foreach (string itemString in ListOfItemWorld)
        {
            ItemWorldList.Add(JsonConvert.DeserializeObject<Item>(itemString, _serializerSettings));
        }
    }

    /// <summary>
    /// Appends quests in saved order. A quest whose $type names a class the binder refuses throws
    /// here.
    /// </summary>
    public void DeserializeQuests(List<string> ListOfQuests)
    {
        foreach (string Item in ListOfQuests)
        {
            questList.Add(JsonConvert.DeserializeObject<Quest>(Item, _serializerSettings));
        }
    }

    /// <summary>
    /// Overwrites slots in place rather than appending: string k goes to slot k, for 16 inventory
    /// and 3 equipment slots. Both arrays must hold at least that many strings, or it throws
    /// IndexOutOfRangeException. The text null gives an empty slot.
    /// </summary>
    public void DeserializeInventory(string[] listOfItems, string[] listOfEquipment)
    {
        for (int i = 0; i < 16; i++)
        {
            ListOfItems[i] = JsonConvert.DeserializeObject<Item>(listOfItems[i], _serializerSettings);
        }
        for (int i = 0; i < 3; i++)
        {
            ListOfEquipment[i] = JsonConvert.DeserializeObject<Item>(listOfEquipment[i], _serializerSettings);
        }
    }

    /// <summary>
    /// Fills all 80 chest slots from 80 strings in order, by the same rules as the inventory.
    /// </summary>
    public void DeserializeChestInv(string[] listOfItems)
    {
        for (int i = 0; i < 80; i++)
        {
            ListOfChest[i] = JsonConvert.DeserializeObject<Item>(listOfItems[i], _serializerSettings);
        }
    }
}

/// <summary>
/// With DataContract, Newtonsoft writes only members marked DataMember, so RecipeItems is the only
/// data a recipe keeps in the save.
/// </summary>
[DataContract]
public class RecipeListWrapper
{
    [DataMember]
    public List<Item> RecipeItems = new List<Item>();
}

//A save names the classes of its items, quests and recipes: only those of the game's own are made, no other class or assembly
public class SaveTypesBinder : DefaultSerializationBinder
{
    /// <summary>
    /// Called by Newtonsoft for each $type it reads. The name is looked up only in the assembly
    /// that holds Item, and only when assemblyName equals that assembly's simple name, not its full
    /// versioned name. Anything else throws and fails the whole deserialize call: a class from
    /// another assembly such as mscorlib, a name not found, or a found type outside the accepted
    /// set.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = assemblyName == typeof(Item).Assembly.GetName().Name ? typeof(Item).Assembly.GetType(typeName) : null;
        // IsAssignableFrom also lets derived item and quest classes through, while ItemExtraStat
        // and RecipeListWrapper must match exactly.
        if (type != null && (typeof(Item).IsAssignableFrom(type) || typeof(Quest).IsAssignableFrom(type) || type == typeof(ItemExtraStat) || type == typeof(RecipeListWrapper)))
        {
            return type;
        }
        throw new JsonSerializationException("A save cannot name the type " + typeName + ", " + assemblyName);
    }
}
