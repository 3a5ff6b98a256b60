/*
 * Runs a crafting station that stays locked until repaired, collects recipes at runtime, and turns
 * ingredients from the player's inventory into a result item. Each recipe is a list whose last
 * entry is the result and whose earlier entries are ingredients. Recipes arrive through
 * ItemsScript.recipedAdd, which adds them to RecipeList and builds a UI entry for each, or through
 * LoadData. The player opens the UI with E while inside the trigger, picks a recipe through
 * SetRecipe, and crafts with CraftItem. Each result or error message is shown for 1.5 seconds by
 * one coroutine at a time, and the unlocked recipes and repaired flag are written out in SaveData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CraftingTable : MonoBehaviour, ILoadSave
{   
    /// <summary>
    /// Prefab instantiated once per recipe in AddRecipe; it must carry a CraftingRecipe component.
    /// </summary>
    [SerializeField] Transform RecipePf;
    [SerializeField] GameObject CraftingTableUi;
    [SerializeField] TextMeshProUGUI NotEnoughResourcesError;
    [SerializeField] TextMeshProUGUI NoRecipeSelectedError;
    [SerializeField] TextMeshProUGUI CraftingSuccessInventory;
    [SerializeField] TextMeshProUGUI CraftingSuccessChest;
    [SerializeField] TextMeshProUGUI NoRoomInChestInventory;
    /// <summary>
    /// Preview slots: indices 0 to 2 show ingredients, index 3 shows the result, and each sprite
    /// sits on the slot's first child.
    /// </summary>
    [SerializeField] Transform[] SlotsArr = new Transform[4];

    [SerializeField] Transform[] WorkbenchTab = new Transform[3];

    /// <summary>
    /// RecipesTab[0] must have one child per possible recipe, because AddRecipe puts recipe number
    /// n under child n.
    /// </summary>
    [SerializeField] Transform[] RecipesTab = new Transform[3];


    private PlayerInventory inventoryOfPlayer;
    private PersonalPlayerChest chestOfPlayer;
    [SerializeField] Sprite standartSprite;

    /// <summary>
    /// Update ignores all input until RepairTable sets this, either through the repair event or
    /// when a save is loaded.
    /// </summary>
    private bool isRepaired;

    [SerializeField] Transform PressETo;
    public bool isActive = false;
    /// <summary>
    /// True only while the player is inside this object's trigger collider; it is needed for E to
    /// open the UI.
    /// </summary>
    private bool canPressE;

    /// <summary>
    /// Index into RecipeList for the recipe shown in the preview slots; -1 means none is selected,
    /// and CraftItem then reports an error.
    /// </summary>
    private int ActiveRecipe;
    /// <summary>
    /// Recipes unlocked by this table, in the order they were added, which is also the order of
    /// their UI entries and their indices.
    /// </summary>
    List<List<Item >> RecipeList = new List<List<Item >>();
    
    /// <summary>
    /// Full catalogue of known recipes, shared by all instances: a display name and an item list
    /// whose last entry is the crafted result.
    /// </summary>
    public static List<Tuple<String , List<Item>>>  GlobalRecipes = new List<Tuple<String , List<Item>>>
    {
        new Tuple<String , List<Item>>  ("Pickaxe recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.Stone
            },
            new Item() {
                itemType = Item.Itemtype.Wood
            },
            new Item() {
                itemType = Item.Itemtype.Wood
            },
            new Weapon(0,0, 9, 0)
        }),
        new Tuple<String , List<Item>>  ("Axe recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.Stone
            },
            new Item() {
                itemType = Item.Itemtype.Stone
            },
            new Item() {
                itemType = Item.Itemtype.Wood
            },
            new Weapon(0,0, 10, 0)
        }),
        new Tuple<String , List<Item>>  ("Hoe recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.Stone
            },
            new Item() {
                itemType = Item.Itemtype.Wood
            },
            new Weapon(0,0, 11, 0)
        }),

        new Tuple<String , List<Item>>  ("Health Potion recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.BlueHerb
            },
            new Item() {
                itemType = Item.Itemtype.Stone
            },
            new Item() {
                itemType = Item.Itemtype.Healthpot
            }
        }),

        new Tuple<String , List<Item>>  ("Damage Potion recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.Emptybottle
            },
            new Item() {
                itemType = Item.Itemtype.Emerald
            },
            new Item() {
                itemType = Item.Itemtype.BlueHerb
            },
            new Item() {
                itemType = Item.Itemtype.DamagePotion
            }
        }),

        new Tuple<String , List<Item>>  ("Potion Of Changing recipe", new List<Item>
        {       
            new Item() {
                itemType = Item.Itemtype.YellowHerb
            },
            new Item() {
                itemType = Item.Itemtype.OrangeHerb
            },
            new Item() {
                itemType = Item.Itemtype.Iron
            },
            new Item() {
                itemType = Item.Itemtype.PotionOfChanging
            }
        }),

        new Tuple<String , List<Item>>  ("Shield Potion recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.GoldOre
            },
            new Item() {
                itemType = Item.Itemtype.Emptybottle
            },
            new Item() {
                itemType = Item.Itemtype.ShieldPotion
            }
        }),
        new Tuple<String , List<Item>>  ("Cooked Meat recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.Rawmeat
            },
            new Item() {
                itemType = Item.Itemtype.Wood
            },
            new Item() {
                itemType = Item.Itemtype.Cookedmeat
            }
        }),
        new Tuple<String , List<Item>>  ("Mirror recipe", new List<Item>
        {
            new Item() {
                itemType = Item.Itemtype.GoldOre
            },
            new Item() {
                itemType = Item.Itemtype.Emerald
            },
            new Item() {
                itemType = Item.Itemtype.OrangeHerb
            },
            new Item() {
                itemType = Item.Itemtype.Cookedmeat
            }
        }),
    };

    /// <summary>
    /// Handle of the running ShowText coroutine, so it can be stopped before a new message starts.
    /// </summary>
    private Coroutine lastRoutine = null;
    /// <summary>
    /// Transform of the message now on screen, hidden when another message replaces it.
    /// </summary>
    Transform activeText;
    /// <summary>
    /// Returns catalogue entries that this table has not unlocked yet, in catalogue order.
    /// </summary>
    public List<Tuple<String , List<Item>>> GetRecipesNotUsed()
    {
        List<Tuple<String , List<Item>>> Output = new List<Tuple<String , List<Item>>>();
        foreach(var entry in GlobalRecipes)
        {
            // Matches by item types in order only, so a recipe with the same types in a different
            // order would count as a separate recipe.
            if(!RecipeList.Exists(r => r.Select(i => i.itemType).SequenceEqual(entry.Item2.Select(i => i.itemType))))
            {
                Output.Add(entry);
            }
        }
        return Output;
    }
    /// <summary>
    /// Adds a recipe once and builds its UI entry; calling it again with the same type sequence
    /// does nothing, so repeated unlocks and reloaded saves don't create duplicates.
    /// </summary>
    private void AddRecipe(List<Item> newRecipe)
    {
        if(RecipeList.Exists(r => r.Select(i => i.itemType).SequenceEqual(newRecipe.Select(i => i.itemType))))
        {
            return;
        }
        RecipeList.Add(newRecipe);
        var cnt = RecipeList.Count-1;
        // The list length picks how many ingredients are passed: 2 means one ingredient, 4 means
        // three. Lists of any other length are stored but get no UI entry.
        switch(RecipeList[RecipeList.Count-1].Count)
        {
            case 2:
                var script2 = Instantiate(RecipePf, RecipesTab[0].GetChild(cnt)).GetComponent<CraftingRecipe>();
                // Arguments are the ingredients padded with null, the result (the last entry), the
                // ingredient count, this recipe's index, and this table for callbacks.
                script2.SetRecipe(RecipeList[RecipeList.Count-1][0],  null,null, RecipeList[RecipeList.Count-1][RecipeList[RecipeList.Count-1].Count-1] , RecipeList[RecipeList.Count-1].Count-1 , cnt, this);
                break;
            case 3:
                var script3 = Instantiate(RecipePf, RecipesTab[0].GetChild(cnt)).GetComponent<CraftingRecipe>();
                script3.SetRecipe(RecipeList[RecipeList.Count-1][0], RecipeList[RecipeList.Count-1][1],null, RecipeList[RecipeList.Count-1][RecipeList[RecipeList.Count-1].Count-1] , RecipeList[RecipeList.Count-1].Count-1 , cnt, this);
                break;
            case 4:
                var script4 = Instantiate(RecipePf, RecipesTab[0].GetChild(cnt)).GetComponent<CraftingRecipe>();
                script4.SetRecipe(RecipeList[RecipeList.Count-1][0], RecipeList[RecipeList.Count-1][1], RecipeList[RecipeList.Count-1][2], RecipeList[RecipeList.Count-1][RecipeList[RecipeList.Count-1].Count-1] , RecipeList[RecipeList.Count-1].Count-1 , cnt, this);
                break;
        }
    }

    /// <summary>
    /// Subscribes to static events; OnDestroy removes both handlers so a destroyed table isn't
    /// called later.
    /// </summary>
    private void Awake() {
        ItemsScript.recipedAdd += AddRecipe;
        ItemsScript.repairCraftingTable += RepairTable;
    }
    private void OnDestroy() {
        ItemsScript.recipedAdd -= AddRecipe;
        ItemsScript.repairCraftingTable -= RepairTable;
    }
    /// <summary>
    /// Unlocks the table and changes the prompt text shown on entering the trigger.
    /// </summary>
    private void RepairTable()
    {
        isRepaired = true;
        PressETo.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Press E to open crafting table";
    }
    /// <summary>
    /// Player references are taken in Start rather than Awake so GameManager.instance has had time
    /// to be set up.
    /// </summary>
    private void Start() {
        inventoryOfPlayer = GameManager.instance.Player.GetComponent<PlayerInventory>();
        chestOfPlayer = GameManager.instance.personalPlayerChest;
    }

    /// <summary>
    /// Shows the chosen recipe in the preview slots; -1 only clears them.
    /// </summary>
    public void SetRecipe(int which)
    {
        ActiveRecipe = which;

        // Resets every slot first, so a shorter recipe leaves no sprites from the one chosen
        // before.
        foreach(var entry in SlotsArr) entry.GetChild(0).GetComponent<Image>().sprite = standartSprite;
        if(which == -1)
        {
            return;
        }
        var cnt = 0;
        foreach(var entry in SlotsArr)
        {
            // Ingredients fill slots from 0 until cnt reaches the ingredient count, then the
            // result goes to slot 3. For the three-item Hoe recipe: Stone to slot 0, Wood to slot
            // 1, Hoe to slot 3, and slot 2 stays blank.
            if(RecipeList[which].Count-1 == cnt)
                    {
                        SlotsArr[3].GetChild(0).GetComponent<Image>().sprite = RecipeList[which][cnt].GetSprite();
                        OnTabChange(0);
                        return;
                    }
            entry.GetChild(0).GetComponent<Image>().sprite = RecipeList[which][cnt].GetSprite();
            cnt++;
        }
    }

    /// <summary>
    /// Entering shows the prompt whatever the repair state; only Update checks isRepaired.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col) {
        if(col.tag == "Player")
        {
           canPressE = true;
           PressETo.gameObject.SetActive(canPressE);
        }
    }
    private void OnTriggerExit2D(Collider2D other) {
        if(other.tag == "Player")
        {
           canPressE = false;
           PressETo.gameObject.SetActive(canPressE);
           // Leaving the trigger while the UI is open closes it, so crafting can't go on from out
           // of range.
           if(isActive)
           {
            onExit();
           }
        }
    }

    /// <summary>
    /// Checks that all ingredients are present before removing any, so a failed craft leaves the
    /// inventory unchanged.
    /// </summary>
    public void CraftItem()
    {      
        // Hides any message still showing before deciding which new one to show.
        StopLastText();

        if(ActiveRecipe == -1)
        {
            StartText(NoRecipeSelectedError);
            return;
        }
        List<int> itemsToBeRemoved=  new List<int>();
        int cnt = 0;
        // Walks the ingredients only; the break at the last index skips the result entry.
        foreach (var item in RecipeList[ActiveRecipe])
        {
            if(cnt == RecipeList[ActiveRecipe].Count-1)
            {
                break;
            }
            // Receives the slot indices reserved so far and returns a slot index, or -1 when the
            // item can't be found.
            var index = inventoryOfPlayer.containsItem(item, itemsToBeRemoved);
            if(index == -1)
            {
                
                StartText(NotEnoughResourcesError);
                return;
            }
            else
            {
                itemsToBeRemoved.Add(index);
            }
            cnt++;
        }
        // With the inventory full, the result goes to the player's chest. Both free-space checks
        // come before any ingredient is removed.
        if(inventoryOfPlayer.isFull())
        {
            if(chestOfPlayer.FullChest())
            {
                 StartText(NoRoomInChestInventory);
                 return;
            }
            // Ingredients are removed from their slots only after free space for the result has
            // been confirmed.
            RemoveItemsAtSlot(itemsToBeRemoved);
            chestOfPlayer.AddItem(RecipeList[ActiveRecipe][RecipeList[ActiveRecipe].Count-1]);
            StartText(CraftingSuccessChest);
            return;
        }
        RemoveItemsAtSlot(itemsToBeRemoved);
        inventoryOfPlayer.AddItem(RecipeList[ActiveRecipe][RecipeList[ActiveRecipe].Count-1]);
        StartText(CraftingSuccessInventory);
    }

    /// <summary>
    /// Removes each reserved inventory slot in the order the ingredients were found.
    /// </summary>
    private void RemoveItemsAtSlot(List<int> itemsToRemove)
    {
        foreach (var entry in itemsToRemove)
        {
            inventoryOfPlayer.RemoveItemAtSlot(entry, true);
        }
    }

    /// <summary>
    /// Stops the previous timer so an older coroutine cannot hide the new message early.
    /// </summary>
    private void StartText(TextMeshProUGUI text)
    {
        if(lastRoutine != null)
        {
            StopCoroutine(lastRoutine);
        }
        lastRoutine = StartCoroutine(ShowText(text));
        
    }
    /// <summary>
    /// Unlike StartText, this also hides the visible message right away.
    /// </summary>
    private void StopLastText()
    {
        if(lastRoutine != null)
        {
            StopCoroutine(lastRoutine);
        }
        if(activeText != null)
            activeText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides whatever message is up, shows the new one for 1.5 seconds, then hides it and clears
    /// activeText.
    /// </summary>
    IEnumerator ShowText(TextMeshProUGUI text)
    {
        if (activeText != null)
            activeText.gameObject.SetActive(false);

        activeText = text.transform;
        text.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        text.gameObject.SetActive(false);
        activeText = null;
    }


    /// <summary>
    /// Takes the current open state and flips it: passing false opens the UI, passing true closes
    /// it.
    /// </summary>
    private void OnChange(bool isActive)
    {
        this.isActive = !isActive;
        // Shooting stays locked while the UI is open and the prompt is hidden; closing reverses
        // both.
        GameManager.instance.LockShoot(this.isActive);
        PressETo.gameObject.SetActive(!this.isActive);
        CraftingTableUi.SetActive(this.isActive);
        // Each opening starts with no selected recipe and the first tab showing.
        if (this.isActive)
        {
            SetRecipe(-1);
            OnTabChange(0);
        }
    }
    /// <summary>
    /// Input is read only when the table is repaired and the player is in range.
    /// </summary>
    private void Update() {
        if(!isRepaired)
        {
            return;
        }
        if(!canPressE)
        {
            return;
        }
        // E toggles the UI both ways; the early return stops the same frame's Tab or Escape check
        // from closing it again.
        if(Input.GetKeyDown(KeyCode.E))
        {
            OnChange(isActive);
            return;
        }
        // Tab and Escape can only close the UI, never open it.
        if(isActive)
        {
            if(Input.GetKeyDown(KeyCode.Tab))
            {
                OnChange(isActive);
                return;
            }
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                OnChange(isActive);
                return;
            }
        }
        
    }

    /// <summary>
    /// Tab 0 shows RecipesTab[2] and WorkbenchTab[1]; tab 1 shows RecipesTab[0] and [1] and
    /// WorkbenchTab[2]. Any other value changes nothing, and WorkbenchTab[0] is never changed.
    /// </summary>
    public void OnTabChange(int which)
    {
        switch(which)
        {
            case 0:
                RecipesTab[0].gameObject.SetActive(false);
                RecipesTab[1].gameObject.SetActive(false);
                RecipesTab[2].gameObject.SetActive(true);
                WorkbenchTab[1].gameObject.SetActive(true);
                WorkbenchTab[2].gameObject.SetActive(false);
                break;
            case 1:
                RecipesTab[0].gameObject.SetActive(true);
                RecipesTab[1].gameObject.SetActive(true);
                RecipesTab[2].gameObject.SetActive(false);
                WorkbenchTab[1].gameObject.SetActive(false);
                WorkbenchTab[2].gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Closes the UI and unlocks shooting without changing the prompt, which the trigger exit has
    /// already hidden.
    /// </summary>
    public void onExit()
    {
        CraftingTableUi.SetActive(false);
        isActive = false;
        GameManager.instance.LockShoot(false);
    }

    /// <summary>
    /// Restores the repaired state and the recipes. Recipes go through AddRecipe, so UI entries are
    /// rebuilt and duplicates are skipped.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        if(data.isRepaired)
        {
            RepairTable();
        }
        if(data.RecipeList.Count == 0)
        {
            return;
        }
        foreach(var newRecipe in data.RecipeList)
        {
            AddRecipe(newRecipe.RecipeItems);
        }
        // The saved recipe list in data is emptied once its recipes have been added to this table.
        data.RecipeList.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // Clears first so each save writes exactly the current recipes and no entries from an
        // earlier save remain.
        data.RecipeList.Clear();

        data.isRepaired = isRepaired;
        foreach(var entry in RecipeList)
        {
            RecipeListWrapper element = new RecipeListWrapper();
            element.RecipeItems = entry;
            data.RecipeList.Add(element);
        }
    }
}
