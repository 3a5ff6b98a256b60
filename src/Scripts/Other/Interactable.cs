/*
 * Base class for objects the player uses by holding E while standing in their trigger. Entering
 * the trigger registers the object with the shared InteractableUi and allows purchasing. Pressing
 * E starts a coroutine that fills the shared slider and, after FillTimer seconds, calls OnInteract
 * once, shiftMod times with left Shift held, or 100 times with left Control held. Releasing E or
 * leaving the trigger cancels the hold. An override of Awake, Start or Update that does not call
 * the base version skips this setup and input handling.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Interactable : MonoBehaviour
{
    //class for anything to inherit if you want to make a new interactabele just create new class derive from this and redefine Awake(),SetInteractable(),OnIteract()
    protected float FillAmount = 0.989f;
    /// <summary>
    /// The slider grows by FillAmount per second while E is held, so over the 1 second FillTimer it
    /// reaches about 0.989 just before the action runs.
    /// </summary>
    protected float FillTimer = 1f, FillAmountAfter = 0.5f;
    /// <summary>
    /// shiftMod is both the repeat count for Shift-held interactions and, when negative, a display
    /// mode read by changeShiftMod.
    /// </summary>
    protected int interactableUiId,shiftMod = 10;
    protected InteractableUi InteractableUi;
    protected Coroutine lastCoroutine;
    protected bool isHoldingInteractButton;
    protected Image slider;
    protected PlayerStats PlayerStats;
    protected SpriteRenderer thisSprite;
    protected Sprite EmptySprite;
    protected bool canPurchase;
    protected PlayerInventory playerInventory;
    protected bool interactChanged;
    protected int upgradeCount,upgradedPriceAmount;
    protected bool shiftDown;
    protected TextMeshProUGUI shiftModText;
    public int LvLNeeded { get; set; }
    protected bool isInteractChange()
    {
        return interactChanged;
    }
    protected IEnumerator AudioReset(){
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.UpgradeAudio.Stop();
    }

    protected void ResetInteractable()
    {
        interactChanged = false;
    }

    protected bool everyTenthUpgrade()
    {
        // True at upgrade counts of 10, 20, 30 and so on, but not at 0.
        return upgradeCount % 10 == 0 && upgradeCount != 0;
    }
    protected virtual void Awake()
    {
        interactableUiId = -1;
        isHoldingInteractButton = false;
        canPurchase = false;
        thisSprite = this.GetComponent<SpriteRenderer>();
        EmptySprite = thisSprite.sprite;
    }
    protected virtual void Start() // because it only refferes to the UI this is here in start cuz Awake is called during different duration of Time it only comes aftrward
    {
        shiftModText = GameManager.instance.shiftModifiableText;
        slider = GameManager.instance.InteractESlider;
        InteractableUi = GameManager.instance.InteractableUi;
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        
    }

    protected void changeShiftMod()
    {
        /////////////////////////////
        // -3 = ONLY MAX
        // -2 = ONLY STATS THAT NEED LVL
        // -1 = DONT SHOW ADD 1
        // 0 = DONT ADD
        // x addx
        /////////////////////////////
        if (shiftMod == -3)
        {
            // Mode -3 switches back to the default of 10 once the attack speed modifier reaches 1,
            // i.e. 100 percent, and the recursive call then shows the hint.
            if (PlayerStats.getAttackSpeedMod() * 100f >= 100)
            {
                shiftMod = 10;
                changeShiftMod();
            }
            return;
        }
        if (shiftMod == -2)
        {
            if (LvLNeeded <= PlayerStats.getLvL())
            {
                shiftMod = 10;
                changeShiftMod();
            }
            return;
        }
        if (shiftMod == -1)
        {
            if (shiftModText == null) return;

            shiftModText.transform.parent.gameObject.SetActive(false);
            return;
        }
        
        // Any other value, including 0, shows the hint panel with the Shift count.
        if (shiftModText != null)
        {
            shiftModText.transform.parent.gameObject.SetActive(true);
            shiftModText.text = "Hold Ctrl for 100\nHold Shift for " + shiftMod;
        }


    }
    protected void changeInteract()
    {
        interactChanged = true;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        
        if (col.tag == "Player")
        {
            //reinitilisze because not appear in scene sometimes
            if (playerInventory == null || slider == null || InteractableUi == null || PlayerStats == null)
            {
                playerInventory = col.GetComponent<PlayerInventory>();
                slider = GameManager.instance.InteractESlider;
                InteractableUi = GameManager.instance.InteractableUi;
                PlayerStats = col.GetComponent<PlayerStats>();
            }

            SetInteractable();//need to set Interctable after init bcs this uses Ui
            changeShiftMod();
            canPurchase = true;
        }
    }
    
    protected virtual void SetInteractable(){
        // The default registers a fixed label with zero values; the returned id is later used by
        // CompareInteractable and RemoveInteractable.
        interactableUiId = InteractableUi.SendInteractable("??????????", 0, 0);
    }

    protected virtual void OnInteract()
    {

    }
    bool ctrlDown = false;
    IEnumerator Action()
    {
        isHoldingInteractButton = true;
        yield return new WaitForSeconds(FillTimer);
        isHoldingInteractButton = false;
        if (ctrlDown)
        {
            // The 99 calls in this loop plus the one below make 100, matching the Ctrl hint.
            for (int x = 0; x < 99; x++)
            {
                OnInteract();
            }
            OnInteract();
            changeShiftMod();
            slider.fillAmount = 0;
            yield break;
        }

        if (shiftDown)
        {

            // shiftMod - 1 calls here plus the final call give shiftMod calls, e.g. 10 with the
            // default; a value of 1 or below skips the loop and still calls once.
            for (int x = 0; x < shiftMod - 1; x++)
            {
                OnInteract();
            }

        }
        OnInteract();
        changeShiftMod();
        slider.fillAmount = 0;
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            InteractableUi.RemoveInteractable(interactableUiId);
            canPurchase = false;
            interactableUiId = -1;
            // If a hold was ever started, cancelling it keeps the slider from filling after the
            // player leaves.
            if(lastCoroutine is not null){
                StopCoroutine(lastCoroutine);
                isHoldingInteractButton = false;
                slider.fillAmount = 0;
            }

        }
    }
    


    protected virtual void Update()
    {
        // Modifier state follows key-down and key-up events, so Action reads the state at the
        // moment the hold completes, not when E was pressed.
        if(Input.GetKeyDown(KeyCode.LeftShift)){
            shiftDown = true;
        }
        if(Input.GetKeyUp(KeyCode.LeftShift)){
            shiftDown = false;
        }

        if(Input.GetKeyDown(KeyCode.LeftControl)){
            ctrlDown = true;
        }
        if(Input.GetKeyUp(KeyCode.LeftControl)){
            ctrlDown = false;
        }

        // E only starts a hold while CompareInteractable accepts this object's id, and each press
        // stores its new coroutine in lastCoroutine.
        if (canPurchase && InteractableUi.CompareInteractable(interactableUiId) && Input.GetKeyDown(KeyCode.E))
        {
            lastCoroutine = StartCoroutine(Action());
        }

        if (isHoldingInteractButton)
        {
            slider.fillAmount += FillAmount * Time.deltaTime;
        }


        if (lastCoroutine is not null && Input.GetKeyUp(KeyCode.E))
        {
            StopCoroutine(lastCoroutine);
            isHoldingInteractButton = false;
            slider.fillAmount = 0;
            canPurchase = true;
        }
    }
}
