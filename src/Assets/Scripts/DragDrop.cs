/*
 * Makes an item icon draggable on the main canvas and adds shortcuts while the pointer is over it:
 * right click uses the item, and shift with left click moves it between the inventory, the
 * equipment slots and the open personal chest. During a drag the icon is reparented to a shared
 * container and stops blocking raycasts, so the slot under the pointer receives the drop. If no
 * drop sets snapped, OnEndDrag puts the icon back or rebuilds the inventory or chest view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragDrop : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private PersonalPlayerChest personalPlayerChest;

    [SerializeField]
    private Canvas canvas;

    private RectTransform rectTransform;

    private CanvasGroup canvasGroup;

    public bool snapped;

    private Transform pos;

    private Collider2D col;

    private PlayerInventory inventory;

    private PlayerStats stats;

    public Item item;

    /// <summary>
    /// Origin slot index; OnEndDrag treats -1 as an icon without a slot and reparents it instead of
    /// destroying it.
    /// </summary>
    public int ComingFromSlot;

    public GeneralItemSlot _generalItemSlot;

    public bool isEquipment;

    public bool FromInventory;

    private bool isOnOb;

    private bool holdingShift;


    private Transform toolTip;

    public Transform currentParent;



    private bool isRightClicking() {
        if (Input.GetKeyDown(KeyCode.Mouse1) && isOnOb) {
            return true;
        }
        return false;
    }

    private void Update()
    {
        if (isRightClicking()) {
            ItemsScript.Instance.UseItem(item, FromInventory, ComingFromSlot, this);
        }
        // Checking GetKey as well keeps the flag set while shift is held; GetKeyUp clears it.
        if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKey(KeyCode.LeftShift)) {
            holdingShift = true;
        }
        if(Input.GetKeyUp(KeyCode.LeftShift)) {
            holdingShift = false;
        }
        if (isOnOb && holdingShift && Input.GetKeyDown(KeyCode.Mouse0)) {
            // Inventory icons go through SwapItem; chest icons outside a general item slot move to
            // the inventory.
            if (FromInventory){
                SwapItem();
            }
            else if(_generalItemSlot == null) {
                SwapItemToInventory();
            }
        }
    }

    private void SwapItem() {
        //Swap from Inventory to Chest
        if (personalPlayerChest.isActive() && !personalPlayerChest.FullChest() && !isEquipment) {
            inventory.RemoveItemAtSlot(ComingFromSlot, true);
            personalPlayerChest.AddItem(item);
            return;
        }
        // Availability minus one picks the equipment slot, and all values of 2 or more share slot
        // 2: Availability 1 uses slot 0, and Availability 5 uses slot 2. Availability 0 gives -1,
        // which marks an item that cannot be equipped.
        int modSlot = item.Availability - 1;
        //TakeOut an Equipment and give it to the inventory or the chest
        if (isEquipment) {
            //Tries to Place it in the Chest
            if (personalPlayerChest.isActive() && !personalPlayerChest.FullChest()) {
                inventory.RemoveItemAtEquipmentSlot(ComingFromSlot, true);
                personalPlayerChest.AddItem(item);
                return;
            }
            else {
                //Tries to Place it inside the inventory
                if (inventory.isFull()) {
                    TextFeedback.Instance.InitFeedback(0, "Inventory Full!", GameManager.instance.Player.gameObject, false, false, Color.red);
                    return;
                }
                if(modSlot >= 2) {
                    modSlot = 2;
                }
                StopToolTip();
                inventory.RemoveItemAtEquipmentSlot(modSlot, false);
                inventory.AddItem(item);
                return;
            }
        }
        //IF the item is something void like an artifact
        else {
            if (modSlot == -1) {
                return;
            }
        }

        if (modSlot >= 2) {
            modSlot = 2;
        }
        // An empty target slot animates only itself; an occupied one animates both slots before
        // ChangeAtEquipmentSlot exchanges the items.
        if (inventory.ListOfEquipment[modSlot] == null) {
            StopToolTip();
            inventory.AnimInventory(modSlot, !isEquipment);
            inventory.ChangeAtEquipmentSlot(item, modSlot, ComingFromSlot, false, FromInventory, this);
        }
        //Change with already Equipped Item
        else {
            inventory.AnimInventory(ComingFromSlot, isEquipment);
            inventory.AnimInventory(modSlot, !isEquipment);
            inventory.ChangeAtEquipmentSlot(item, modSlot, ComingFromSlot, false, FromInventory, this);
        }
    }

    private void SwapItemToInventory() {
        // Nothing is removed from the chest while the inventory is full.
        if (inventory.isFull()) {
            TextFeedback.Instance.InitFeedback(0, "Inventory Full!", GameManager.instance.Player.gameObject, false, false, Color.red);
            return;
        }
        personalPlayerChest.RemoveItemAtSlot(ComingFromSlot);
        inventory.AddItem(item);
    }

    private void OnMouseEnter()
    {
        this.isOnOb = true;
        toolTip = ToolTipManager.Instance.initToolTip(item.getToolTipInformation());
    }

    private void OnMouseExit()
    {
        this.isOnOb = false;
        StopToolTip();
    }

    public void StopToolTip() {
        if(toolTip == null) {
            return; 
        }
        ToolTipManager.Instance.stopToolTip(toolTip);
    }

    private void OnDestroy()
    {
        // Closes the tooltip if the icon is destroyed while hovered, so it does not stay on
        // screen.
        if (isOnOb) {
            StopToolTip();
        }
    }

    public Item getItem() {
        return this.item;
    }

    public void Start()
    {
        personalPlayerChest = GameManager.instance.personalPlayerChest;
        inventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        stats = inventory.GetComponent<PlayerStats>();
        col = GetComponent<Collider2D>();
        // The main canvas replaces the serialized one; OnDrag uses its scale factor.
        canvas = GameManager.instance.mainCanvas;
        snapped = true;
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The parent at press time is where OnEndDrag returns the icon when no slot takes it.
        pos = gameObject.transform.parent.GetComponent<Transform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        canvasGroup.ignoreParentGroups = true;
        canvasGroup.alpha = 0.6f;
        // With raycasts unblocked and the collider disabled, pointer events reach the slot beneath
        // the icon.
        canvasGroup.blocksRaycasts = false;
        snapped = false;
        col.enabled = false;
        currentParent = this.transform.parent;
        transform.SetParent(GameManager.instance.DragDropContainer);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Pointer delta is in screen pixels; dividing by the scale factor gives canvas units, so
        // with a factor of 2 a 10 pixel move shifts the icon 5 units.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        col.enabled = true;
        // If nothing set snapped during the drop, inventory and chest icons are destroyed and
        // their views redrawn, while slotless icons return to their old parent.
        if (!snapped)
        {
            transform.position = pos.position;

            if (FromInventory)
            {
                Destroy(gameObject);
                inventory.UiInventory.UpdateInventory();
            }
            else if (ComingFromSlot == -1) {
                transform.SetParent(currentParent);
            }
            else
            {
                Destroy(gameObject);
                personalPlayerChest.RefreshChest();
            }
        }
        // Restores the look and raycasting changed in OnBeginDrag.
        canvasGroup.alpha = 1f;
        canvasGroup.ignoreParentGroups = false;
        canvasGroup.blocksRaycasts = true;
    }
}
