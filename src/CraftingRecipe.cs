/*
 * Shows one crafting recipe as a button. SetRecipe writes the ingredient and result names into the
 * text, fills the sprite slots, and stores the table and recipe Id that the click listener passes
 * to CraftingTable.SetRecipe.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CraftingRecipe : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI Text;
    [SerializeField] Image[] spriteArr = new Image[4];
    CraftingTable craftingTable;
    int Id;

    void Awake()
    {
        // The lambda reads craftingTable and Id when clicked, not when added, so it uses whatever
        // SetRecipe stored last.
        GetComponent<Button>().onClick.AddListener(() => { craftingTable.SetRecipe(Id); });
    }

    public void SetRecipe(Item item1, Item item2, Item item3, Item itemCraftingInto, int howManyItems, int Id, CraftingTable table)
    {
        craftingTable = table;
        this.Id = Id;
        // Ingredients fill the slots from 0, the result goes in slot howManyItems, and any later
        // slots are hidden. With two items, slots 0 and 1 hold the ingredients, slot 2 the result,
        // and slot 3 is hidden. Counts other than 1 to 3 change nothing.
        switch (howManyItems)
        {
            case 1:
                Text.text = item1.GetName() + " = " + itemCraftingInto.GetName();
                spriteArr[0].sprite = item1.GetSprite();
                spriteArr[howManyItems].sprite = itemCraftingInto.GetSprite();
                for (int i = howManyItems + 1; i < 4; i++)
                {
                    spriteArr[i].gameObject.SetActive(false);
                }
                break;
            case 2:
                Text.text = item1.GetName() + " + " + item2.GetName() + " = " + itemCraftingInto.GetName();
                spriteArr[0].sprite = item1.GetSprite();
                spriteArr[1].sprite = item2.GetSprite();
                spriteArr[howManyItems].sprite = itemCraftingInto.GetSprite();
                for (int i = howManyItems + 1; i < 4; i++)
                {
                    spriteArr[i].gameObject.SetActive(false);
                }
                break;
            // Three ingredients and the result use all four slots, so no slot is hidden.
            case 3:
                Text.text = item1.GetName() + " + " + item2.GetName() + " + " + item3.GetName() + " = " + itemCraftingInto.GetName();
                spriteArr[0].sprite = item1.GetSprite();
                spriteArr[1].sprite = item2.GetSprite();
                spriteArr[2].sprite = item3.GetSprite();
                spriteArr[howManyItems].sprite = itemCraftingInto.GetSprite();
                break;
        }
    }
}
