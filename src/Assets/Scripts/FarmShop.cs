/*
 * Turns items placed into the farm's three slots into resource spawners registered with
 * ResourceManager. A slot's add event runs SetResource, which maps the item type to a resource
 * category and rarity and creates a ResourceType at that slot's position. A slot's remove event
 * runs DeleteResource, which unregisters that spawner and clears the slot's entries. All per-slot
 * arrays are indexed by the id the slot passes with its events. Only the item types are saved, and
 * loading puts items built from those types back into the slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmShop : Table, ILoadSave, IResetable
{
    /// <summary>
    /// Awake subscribes to each slot's add and remove events; the id a slot passes must be a valid
    /// index into the arrays below.
    /// </summary>
    [SerializeField]private GeneralItemSlot[] generalItemSlots = new GeneralItemSlot[3];
    [SerializeField] private Image[] currentSpawningResource = new Image[3];
    /// <summary>
    /// World positions of the first three children, used as spawn points for slots 0 to 2.
    /// </summary>
    Vector2[] generalPos = new Vector2[3];
    /// <summary>
    /// Resource category per slot as set in SetResource: 0 for stone, iron, emerald and gold ore, 1
    /// for wood, 2 for herbs, 3 for raw meat; -1 when empty.
    /// </summary>
    private int[] currentResources = new int[4];
    /// <summary>
    /// Rarity within the category per slot, -1 when empty.
    /// </summary>
    private int[] currentRarity = new int[4];
    private ResourceType[] currentTypes = new ResourceType[4];
    /// <summary>
    /// This array is what SaveData stores; ItemNull marks an empty slot.
    /// </summary>
    private Item.Itemtype[] currentItemTypes = new Item.Itemtype[4];
    private void Awake()
    {
        foreach (var s in generalItemSlots)
        {
            s.onAddedItem += SetResource;
            s.onRemovedItem += DeleteResource;
        }

        // The cast to Vector2 drops the z coordinate of each child position.
        generalPos[0] = (Vector2)transform.GetChild(0).position;
        generalPos[1] = (Vector2)transform.GetChild(1).position;
        generalPos[2] = (Vector2)transform.GetChild(2).position;
        
        // Starts every slot in the empty state, -1 and ItemNull.
        ResetThis();
    }

    public override void SetInfo()
    {
        AnimationUi.Instance.InitUiWithoutUnlocked("Farm","You can set a resource in a Slot then the same resource will grow after 30 Seconds (Putting in raw meat will spawn cows, but since we are eco friendly they will freely roam in the city!)",ItemAssets.Instance.QuestionMark);
    }

    public void SetResource(Item item, int id)
    {
        // For item types not listed here, the arrays keep whatever category and rarity this slot
        // already held, and a spawner is still created.
        switch (item.itemType)
        {
            case Item.Itemtype.Stone :
                currentResources[id] = 0;
                currentRarity[id] = 0;
                break;
            case Item.Itemtype.Iron :
                currentResources[id] = 0;
                currentRarity[id] = 1;
                break;
            case Item.Itemtype.Emerald :
                currentResources[id] = 0;
                currentRarity[id] = 2;
                break;
            case Item.Itemtype.GoldOre :
                currentResources[id] = 0;
                currentRarity[id] = 3;
                break;
            // Herb rarities do not follow case order: blue 0, orange 1, red 2, yellow 3.
            case Item.Itemtype.BlueHerb :
                currentResources[id] = 2;
                currentRarity[id] = 0;
                break;
            case Item.Itemtype.RedHerb :
                currentResources[id] = 2;
                currentRarity[id] = 2;
                break;
            case Item.Itemtype.YellowHerb :
                currentResources[id] = 2;
                currentRarity[id] = 3;
                break;
            case Item.Itemtype.OrangeHerb :
                currentResources[id] = 2;
                currentRarity[id] = 1;
                break;
            case Item.Itemtype.Wood :
                currentResources[id] = 1;
                currentRarity[id] = 0;
                break;
            case Item.Itemtype.Rawmeat :
                currentResources[id] = 3;
                currentRarity[id] = 0;
                break;
        }

        currentSpawningResource[id].sprite = item.GetSprite();
        currentItemTypes[id] = item.itemType;
        AddResourceSpawner(id);
    }

    private void AddResourceSpawner(int id)
    {
        // The spawner object is kept in currentTypes so DeleteResource can pass that same object
        // to RemoveResourceSpawner.
        var newSpawner = new ResourceType(generalPos[id], currentResources[id], currentRarity[id], true, 5);
        ResourceManager.instance.AddResourceSpawner(newSpawner);
        currentTypes[id] = newSpawner;
    }
    
    private void DeleteResource(Item item, int id)
    {
        ResourceManager.instance.RemoveResourceSpawner(currentTypes[id]);
        currentItemTypes[id] = Item.Itemtype.ItemNull;
        currentSpawningResource[id].sprite = null;
        currentRarity[id] = -1;
        currentResources[id] = -1;
    }

    /// <summary>
    /// Each saved type is rebuilt as a bare item of that type and added to the matching slot;
    /// ItemNull entries leave the slot untouched.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        for (int i = 0; i < data.typesInFarm.Length; i++)
        {
            currentItemTypes[i] = data.typesInFarm[i];
            if (currentItemTypes[i] != Item.Itemtype.ItemNull)
            {
                generalItemSlots[i].AddItem(new Item { itemType = currentItemTypes[i] });
            }
            
        }
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // Assigns the array reference, so data and this component share the same array afterwards.
        data.typesInFarm = currentItemTypes;
    }

    /// <summary>
    /// Resets only the tracking arrays; registered spawners and slot contents are not touched.
    /// </summary>
    public void ResetThis()
    {
        for (int i = 0; i < currentResources.Length; i++)
        {
            currentResources[i] = -1;
            currentRarity[i] = -1;
            currentItemTypes[i] = Item.Itemtype.ItemNull;
        }
    }

    public void StandartStats()
    {
    }
}
