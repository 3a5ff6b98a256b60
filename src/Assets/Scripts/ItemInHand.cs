/*
 * Shows the item held in the hand UI and passes it on to an AbilityInHand component added to the
 * weapon ability UI. A tooltip opens on hover.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.VisualScripting;

public class ItemInHand : MonoBehaviour
{
    private Item item;
    [SerializeField] private Transform WeaponAbilityUI;

    private AbilityInHand thisAbilityInHand;

    private Sprite Empty;
    private Image thisImage;     
    private UIPlayerInventory UiInventory;   
    private Transform toolTip;
    

   public void SetItem(Item item) 
   {
    this.item = item; 
    thisImage.enabled = true;
    thisImage.sprite = item.GetSprite();
    thisAbilityInHand.SetItem(item);
   }

   public void EmptyHand()
   {
    item = null;
    thisImage.sprite = Empty;
    thisImage.enabled = false;
    thisAbilityInHand.EmptyHand();
   }

    /// <summary>
    /// The component is created in Awake so that SetItem and EmptyHand can forward to it.
    /// </summary>
    private void Awake() 
    {
        thisAbilityInHand = WeaponAbilityUI.AddComponent<AbilityInHand>(); 
    }
    
    void Start()
    {
        thisImage = GetComponent<Image>();
        UiInventory = GameManager.instance.UiInventory;
        // The sprite assigned in the editor is kept as the empty-hand image. SetItem and EmptyHand
        // need Start to have cached thisImage first.
        Empty = GetComponent<Image>().sprite;
    }

    void OnMouseEnter()
    {
        if(item == null) {return;}

        toolTip = ToolTipManager.Instance.initToolTip(item.getToolTipInformation()); 
    }

    void OnMouseExit()
    {
        if(item == null) {return;}
        if(toolTip == null) {return;}

        ToolTipManager.Instance.stopToolTip(toolTip);
    }
}
