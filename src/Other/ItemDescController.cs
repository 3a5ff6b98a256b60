/*
 * Shows a floating label with an item's name and rarity 0.2 units above a world item, and destroys
 * the label when that item raises ItemWorld.pickedUp, which ItemWorld fires from its OnDestroy.
 * The static event is subscribed in Awake, so every label receives every item's event and each one
 * ignores items other than its own; OnDestroy unsubscribes.
 */
using TMPro;
using UnityEngine;

public class ItemDescController : MonoBehaviour
{
    TextMeshProUGUI Name, Rarity;
    ItemWorld thisItem;

    void Awake()
    {
        ItemWorld.pickedUp += OnPickUp;
        // Expects child 0 to hold the rarity text at index 0 and the name text at index 1.
        Name = transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>();
        Rarity = transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();
    }


    private void OnPickUp(ItemWorld itemWorld)
    {
        if(itemWorld != thisItem) return;

       Destroy(gameObject);
    }
    public void InitItemDesc(int rarity, string name, ItemWorld thisItem)
    {

        //not rarity but here is used type check the -1 in ItemWorld
        ColorAssets colors = ColorAssets.Instance;
        Name.text = name;
        this.thisItem = thisItem;
        // A value of -1 hides the rarity line and only positions the label.
        if(rarity == -1){
            Rarity.gameObject.SetActive(false);
            transform.position = thisItem.transform.position + (Vector3.up * 0.2f);
            return;
        }
        switch (rarity)
        {
            // Common keeps the texts' default colours; tiers 1 to 4 use the same number as the
            // RarityColorList index, so that list needs at least five entries.
            case 0:
                Rarity.text = "Common";
                break;
            case 1:
                Rarity.text = "Uncommon";
                Rarity.color = colors.RarityColorList[rarity];
                Name.color = colors.RarityColorList[rarity];
                break;
            case 2:
                Rarity.text = "Rare";
                Rarity.color = colors.RarityColorList[rarity];
                Name.color = colors.RarityColorList[rarity];
                break;
            case 3:
                Rarity.text = "Epic";
                Rarity.color = colors.RarityColorList[rarity];
                Name.color = colors.RarityColorList[rarity];
                break;
            case 4:
                Rarity.text = "Legendary";
                Rarity.color = colors.RarityColorList[rarity];
                Name.color = colors.RarityColorList[rarity];
                break;
        }
        transform.position = thisItem.transform.position + (Vector3.up * 0.2f);
    }
    void OnDestroy(){
        ItemWorld.pickedUp -= OnPickUp;
    }
}
