/*
 * One cell of the item collection display. It shows the item's sprite once unlocked and a question
 * mark before that, with a tooltip on mouse hover. SetCollector must run before Start, because
 * Start reads the image and item that SetCollector sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class ItemCollected : MonoBehaviour
{
    private bool isUnlocked;
    private Item thisItem;
    private Image thisImage;
    Transform toolTip;

    private void Start()
    {
        if (isUnlocked)
        {
            thisImage.sprite = thisItem.GetSprite();
        }
        else
        {
            thisImage.sprite = ItemAssets.Instance.QuestionMark;

        }
    }


    public void SetCollector(Item.Itemtype item, bool isUnlocked)
    {

        // Requires an Image component on the same GameObject as this cell.
        thisImage = GetComponent<Image>();
        thisItem = new Item();
        thisItem.itemType = item;
        this.isUnlocked = isUnlocked;
    }

    public bool getUnlocked()
    {
        return isUnlocked;
    }

    public void Unlock()
    {
        thisImage.sprite = thisItem.GetSprite();
        isUnlocked = true;
    }







    void OnMouseEnter()
    {

        // Locked cells keep this fixed tooltip; unlocked cells use the item's own tooltip.
        ToolTipInformation tip = new ToolTipInformation("Not unlocked yet!", new List<string>(), "Obtain this item to unlock it");


        if (isUnlocked)
        {

            tip = thisItem.getToolTipInformation();
        }

        toolTip = ToolTipManager.Instance.initToolTip(tip);
    }

    void OnMouseExit()
    {

        // Nothing is stopped if no tooltip was created.
        if (toolTip == null) { return; }
        ToolTipManager.Instance.stopToolTip(toolTip);


    }



}
