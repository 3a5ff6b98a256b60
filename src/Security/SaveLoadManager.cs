/*
 * Writes the game state to one text file under the persistent data path and reads it back at
 * start. SaveGame asks every ILoadSave script found in Start to fill one shared DataToLoadSave. It
 * then writes the main JSON, the fixed item lines, the world items and the keyword-led recipe,
 * quest and main shop sections. loadGame cuts the text apart by those keywords and by fixed line
 * positions, rebuilds the object and passes it to every ILoadSave. An optional XOR with a code
 * word covers only the part before the recipe keyword.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class SaveLoadManager : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start from active scripts; scripts created later are neither saved nor
    /// loaded.
    /// </summary>
    private List<ILoadSave> AllObjectsWhichLoadSave;
    /// <summary>
    /// Must be the same when saving and loading: a file written with one setting does not load
    /// correctly under the other.
    /// </summary>
    [SerializeField] bool useEncryption;
    public static SaveLoadManager Instance { get; private set; }
    /// <summary>
    /// XOR key used by EncryptDecrypt, cycled character by character. Changing it leaves files
    /// saved with encryption on unreadable.
    /// </summary>
    private readonly string encryptionCodeWord = "ENCRYPTION_KEY_PLACEHOLDER";
    /// <summary>
    /// Section markers. Each is written straight after the previous section's last line break and
    /// split on in loadGame in this order, so none may appear inside any saved JSON.
    /// </summary>
    private string KeyWordForRecipes = "RECIPESSPLITKEYWORDLGAD223aaaVCFAsxsx!";
    private string KeyWordForQuests = "QUESTSSPLITKEYWORD!12?=da1ADD";
    private string KeyWordForMainShop = "MAINSSPLITKEYWORDLOLMAMAMEEEGG1223§!§§";
    public const string dataFileName = "DataToSave";
    public const string saveNameFile = "NameData";
    public const string whichClassFile = "ClassData";
    DataToLoadSave thisLoadAndSaveData;
    public void DeleteSave()
    {
        File.Delete(Path.Combine(dataDirPath, dataFileName));
        File.Delete(Path.Combine(dataDirPath, saveNameFile));
        File.Delete(Path.Combine(dataDirPath, whichClassFile));
        Application.Quit();
    }

    /// <summary>
    /// Runs before any Start, so dataDirPath is set before Start loads the file. The ILoadSave
    /// scripts have also done their own Awake before LoadData reaches them.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        dataDirPath = Application.persistentDataPath;
    }

    void Start()
    {
        IEnumerable<ILoadSave> AllScriptsWhichLoadSave = FindObjectsOfType<MonoBehaviour>().OfType<ILoadSave>();
        AllObjectsWhichLoadSave = new List<ILoadSave>(AllScriptsWhichLoadSave);
        loadGame();
    }
    private void NewSaveState()
    {
        thisLoadAndSaveData = new DataToLoadSave();
    }

    public void SaveGame()
    {
        // Without a loaded file there is no state yet, so a fresh one is made. Otherwise the
        // loaded object is reused and each SaveData writes into it.
        if (thisLoadAndSaveData == null)
        {
            NewSaveState();
        }

        foreach (ILoadSave obj in AllObjectsWhichLoadSave)
        {
            obj.SaveData(ref thisLoadAndSaveData);
        }

        string fullPath = Path.Combine(dataDirPath, dataFileName);
        //This Saves the value needed
        string data = JsonUtility.ToJson(thisLoadAndSaveData);
        string[] AllStrings = thisLoadAndSaveData.SerializeListOfItems();
        string[] AllItemsToEquip = thisLoadAndSaveData.SerializeListOfEquipment();
        string[] AllItemsInChest = thisLoadAndSaveData.SerializeListOfChest();
        List<string> AllItemsToRespawn = thisLoadAndSaveData.SerializeItemWorldList();
        List<string> AllRecipes = thisLoadAndSaveData.SerializeListOfRecipes();
        List<string> AllQuests = thisLoadAndSaveData.SerializeListOfQuests();
        List<string> AllMainShopItemsString = thisLoadAndSaveData.SerializeAList(thisLoadAndSaveData.MainShopListOfItems);

        // Only the main JSON and the inventory, equipment, chest and world item lines are
        // encrypted; recipes, quests and shop items stay plain. This matches loadGame, which
        // decrypts only the text before the recipe keyword. Each line is encrypted on its own, so
        // the key position restarts at every line.
        if (useEncryption)
        {
            data = EncryptDecrypt(data);
            for(int i = 0; i < AllStrings.Length; i++)
            {
                AllStrings[i] = EncryptDecrypt(AllStrings[i]); 
            }
            for (int i = 0; i < AllItemsToEquip.Length; i++)
            {
                AllItemsToEquip[i] = EncryptDecrypt(AllItemsToEquip[i]);
            }
            for (int i = 0; i < AllItemsInChest.Length; i++)
            {
                AllItemsInChest[i] = EncryptDecrypt(AllItemsInChest[i]);
            }
            for (int i = 0; i < AllItemsToRespawn.Count; i++)
            {
                AllItemsToRespawn[i] = EncryptDecrypt(AllItemsToRespawn[i]);
            }

        }
        TextFeedback.Instance.InitFeedback(0, "Game Saved", GameManager.instance.Player.gameObject, false, false, Color.gray);

        using (FileStream stream = new FileStream(fullPath, FileMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(stream))
            {
                writer.Write(data);
                writer.Write("\n");
                foreach(string str in AllStrings)
                {
                    writer.Write(str);
                    writer.Write("\n");
                }
                foreach (string str in AllItemsToEquip)
                {
                    writer.Write(str);
                    writer.Write("\n");
                }
                foreach (string str in AllItemsInChest)
                {
                    writer.Write(str);
                    writer.Write("\n");
                }
                foreach (string str in AllItemsToRespawn)
                {
                    writer.Write(str);
                    writer.Write("\n");
                }
                // No line break precedes the keyword. The last world item line already ends with
                // one, so the split leaves that line whole.
                writer.Write(KeyWordForRecipes);
                foreach (string str in AllRecipes)
                {
                    writer.Write(str);
                    writer.Write("\n");
                }
                writer.Write(KeyWordForQuests);
                foreach (string str in AllQuests)
                {
                    writer.Write(str);
                    writer.Write("\n");
                }
                writer.Write(KeyWordForMainShop);
                foreach (string str in AllMainShopItemsString)
                {
                    writer.Write(str);
                    writer.Write("\n");
                }

            }
        }
    }

    /// <summary>
    /// With no file, nothing is loaded: scripts keep their scene values and the state stays null
    /// until SaveGame makes one.
    /// </summary>
    public void loadGame()
    {
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        if (File.Exists(fullPath))
        {
            string data = "";
            using (FileStream stream = new FileStream(fullPath, FileMode.Open))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    data = reader.ReadToEnd();
                }
            }
            string[] splitEchtePlayerDatenUndRecipes = data.Split(KeyWordForRecipes);
            string[] PlayerDatenUndItemListen = splitEchtePlayerDatenUndRecipes[0].Split("\n");
            

            if (useEncryption)
            {
                int i = 0;
                foreach (string str in PlayerDatenUndItemListen)
                {
                    PlayerDatenUndItemListen[i] = EncryptDecrypt(str);
                    i++;
                }
            }

            // Part 0 is the whole-object JSON; parts 1 to 16 are inventory slots, 17 to 19
            // equipment and 20 to 99 the chest.
            string[] ListeAusItems = new string[16] { PlayerDatenUndItemListen[1], PlayerDatenUndItemListen[2], PlayerDatenUndItemListen[3], PlayerDatenUndItemListen[4], PlayerDatenUndItemListen[5], PlayerDatenUndItemListen[6], PlayerDatenUndItemListen[7], PlayerDatenUndItemListen[8], PlayerDatenUndItemListen[9], PlayerDatenUndItemListen[10], PlayerDatenUndItemListen[11], PlayerDatenUndItemListen[12], PlayerDatenUndItemListen[13], PlayerDatenUndItemListen[14], PlayerDatenUndItemListen[15], PlayerDatenUndItemListen[16] };

            string[] equipment = new string[3] { PlayerDatenUndItemListen[17], PlayerDatenUndItemListen[18], PlayerDatenUndItemListen[19] };

            string[] chestInv = new string[80];
            for (int i = 0; i < 80; i++)
            {
                chestInv[i] = PlayerDatenUndItemListen[20 + i];
            }

            List<string> worldItems = new List<string>();
            // World items fill the rest. For example, with 2 world items the core section has 1 +
            // 16 + 3 + 80 + 2 = 102 lines. Splitting on line breaks gives 103 parts, the last one
            // empty, so this takes parts 100 and 101.
            for (int i = 20 + 80; i < PlayerDatenUndItemListen.Length - 1; i++)
            {
                worldItems.Add(PlayerDatenUndItemListen[i]);
            }

            // FromJson builds a new object, replacing any earlier state. The Newtonsoft lines are
            // then appended to its lists and written into its arrays.
            thisLoadAndSaveData = JsonUtility.FromJson<DataToLoadSave>(PlayerDatenUndItemListen[0]);
            thisLoadAndSaveData.DeserializeItemWorld(worldItems);
            thisLoadAndSaveData.DeserializeInventory(ListeAusItems, equipment);
            thisLoadAndSaveData.DeserializeChestInv(chestInv);

            string[] SplitRecipesUndQuests = splitEchtePlayerDatenUndRecipes[1].Split(KeyWordForQuests);
            string[] recipeList = SplitRecipesUndQuests[0].Split("\n");
            string[] mainShopList = SplitRecipesUndQuests[1].Split(KeyWordForMainShop);
            string[] questStrings = mainShopList[0].Split("\n");
            string[] mainShopItemStrings = mainShopList[1].Split("\n");
            List<string> RecipeListEcht = new List<string>();
            List<string> EchteQuestList = new List<string>();
            List<string> EchteMainList = new List<string>();
            // Each loop drops the last part, the empty text after the final line break. An empty
            // section splits into one empty part and adds nothing.
            for (int i = 0; i < questStrings.Length - 1; i++)
            {
                EchteQuestList.Add(questStrings[i]);
            }
            for (int i = 0; i < recipeList.Length - 1; i++)
            {
                RecipeListEcht.Add(recipeList[i]);
            }
            for (int i = 0; i < mainShopItemStrings.Length - 1; i++)
            {
                EchteMainList.Add(mainShopItemStrings[i]);
            }
            thisLoadAndSaveData.DeSerializeListOfRecipes(RecipeListEcht);
            thisLoadAndSaveData.DeserializeQuests(EchteQuestList);
            thisLoadAndSaveData.DeserializeAList(EchteMainList, thisLoadAndSaveData.MainShopListOfItems);
            // LoadData runs only after every list is rebuilt, in the order the scripts were found.
            foreach (ILoadSave obj in AllObjectsWhichLoadSave)
            {
                obj.LoadData(thisLoadAndSaveData);
            }
        }
    }

    string dataDirPath = "";
    /// <summary>
    /// XORs each character with the code word character at the same position modulo the code word's
    /// length. Running it twice gives back the input, so one method serves both ways. Position i
    /// and position i plus the key length use the same key character.
    /// </summary>
    string EncryptDecrypt(string data)
    {
        string modifiedData = "";
        for (int i = 0; i < data.Length; i++)
        {
            char modified = (char)(data[i] ^ encryptionCodeWord[i % encryptionCodeWord.Length]);
            modifiedData += modified == '\n' ? data[i] : modified; //a char that would become a line break stays as it is (the lines hold none), so the file keeps its lines both ways
        }
        return modifiedData;
    }
}
