/*
 * A hotbar shortcut that holds one item, shows its sprite in two images and uses it when its key
 * is pressed. On every inventory refresh it checks the item again and clears itself when the item
 * is in neither the inventory nor the equipment. Use goes through ItemsScript with the last
 * inventory slot found. Save and load store only the item type, at index id minus one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShortCutItem : MonoBehaviour, IResetable, ILoadSave
{
    Item itemInShortCut;
    Item lastItemInShortCut;
    [SerializeField] KeyCode keyToPressForShortCut;
    [SerializeField] int id;
    Image _Image;
    [SerializeField] Image _UiImage;
    [SerializeField] PlayerInventory _inventory;

    int LastSlot;

    [SerializeField] ShortCutSlot _slot;


    private void Awake()
    {
        UIPlayerInventory.onRefresh += CheckIfInInventory;
        _Image = _slot.transform.GetChild(0).GetComponent<Image>();
    }

    void CheckIfInInventory(bool onLoad)
    {
        if (itemInShortCut == null) { SetImage(false); return; }
        // containsItem returns a slot index or -1; LastSlot keeps that value for Update, even when
        // the item is then found only among the equipment.
        int temp = _inventory.containsItem(itemInShortCut, new List<int>());
        LastSlot = temp;
        if (temp != -1) { SetImage(true); return; }
        temp = _inventory.containsItemEquip(itemInShortCut);
        if (temp != -1) { SetImage(true); return; }
        else
        {
            itemInShortCut = null; SetImage(false);
            return;
        }
    }
    void SetImage(bool active)
    {
        if (active)
        {
            _Image.sprite = itemInShortCut.GetSprite();
            _UiImage.sprite = itemInShortCut.GetSprite();
            _Image.enabled = active;
            _UiImage.enabled = active;
        }
        else
        {
            _Image.enabled = active;
            _UiImage.enabled = active;
            _Image.sprite = null;
            _UiImage.sprite = null;
        }

    }

    private void Update()
    {
        if (Input.GetKeyDown(keyToPressForShortCut))
        {
            if (itemInShortCut == null) { SetImage(false); return; }
            // Passing true as FromInventory sends equippable items to an equipment slot; no
            // DragDrop is given.
            ItemsScript.Instance.UseItem(itemInShortCut, true, LastSlot, null);
            // Checks again because using a consumable may have removed the last copy.
            CheckIfInInventory(false);
        }
    }

    public void ResetThis()
    {
        SetImage(false);
        itemInShortCut = null;
    }

    public void StandartStats()
    {
        return;
    }
    public void LoadData(DataToLoadSave data)
    {
        // id is 1-based, e.g. id 1 reads index 0; ItemNull means the shortcut was empty when
        // saved.
        if (data.ItemShortCut[id - 1] == Item.Itemtype.ItemNull) { return; }

        // Only the type is restored; the check below clears the shortcut if the inventory and
        // equipment hold no match.
        itemInShortCut = new Item { itemType = data.ItemShortCut[id - 1] };
        lastItemInShortCut = itemInShortCut;
        CheckIfInInventory(false);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        if (itemInShortCut == null) { data.ItemShortCut[id - 1] = Item.Itemtype.ItemNull; return; }
        data.ItemShortCut[id - 1] = itemInShortCut.itemType;
    }

    public void SetItem(Item item)
    {
        itemInShortCut = item;
        lastItemInShortCut = itemInShortCut;
        CheckIfInInventory(false);
    }
}
