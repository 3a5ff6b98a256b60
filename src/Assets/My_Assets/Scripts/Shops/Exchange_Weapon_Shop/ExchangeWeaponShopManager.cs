/*
 * Runs a shop panel that swaps the weapon in equipment slot 2 for another weapon kind at a fixed
 * fragment cost, keeping the old weapon's level, price, rarity and extra stat. The
 * FragmentUpgradeHoldingWeaponSlot.opened event opens the panel, which locks inventory, movement
 * and shooting. OnCloseShop releases those locks when Tab is pressed or when
 * InOptionsModeManager's Escape handler calls it. UI buttons call changeWhichWeapon to pick a
 * target and then ExchangeWeapon to pay and swap. Status messages go through StartText, which runs
 * only one feedback coroutine at a time.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeWeaponShopManager : MonoBehaviour
{

    private Transform shop;
    private PlayerInventory playerInventory;
    private PlayerStats stats;
    private GameManager manager;
    private PlayerMovement movement;
    [SerializeField] private Shop unlockShop;


    public bool isActive = false;

    /// <summary>
    /// -1 means no weapon is chosen. ExchangeWeapon will not charge while it holds -1, and both a
    /// refused pick and a finished exchange reset it.
    /// </summary>
    int whichWeapon = -1;
    /// <summary>
    /// Indexed by the weapon number passed to changeWhichWeapon, so its order must match those
    /// numbers.
    /// </summary>
    [SerializeField] private List<Sprite> spriteList = new List<Sprite>();

    [SerializeField] private TextMeshProUGUI chooseAWeaponText;
    [SerializeField] private TextMeshProUGUI ChangedWeaponText;
    [SerializeField] private TextMeshProUGUI NotEnoughFragmentsText;
    [SerializeField] private TextMeshProUGUI NoWeaponInInventoryText;
    [SerializeField] private TextMeshProUGUI WeaponNotUnlockedText;

    [SerializeField] private TextMeshProUGUI priceText;

    [SerializeField] private Image CurrentWeapon;
    [SerializeField] private Image WeaponToChange;
    /// <summary>
    /// Taken from CurrentWeapon's first sprite in Start and reused as the empty placeholder for
    /// both preview images.
    /// </summary>
    Sprite defaultSprite;

    Coroutine lastRoutine;
    /// <summary>
    /// OnOpenShop sets this when slot 2 is empty. While it is true both button handlers return at
    /// once, and only OnCloseShop clears it.
    /// </summary>
    private bool noWeaponInHand;


    private const int Price = 50;
    /// <summary>
    /// The message ShowText is showing now, so the next message or StopLastText can hide it before
    /// its timer ends.
    /// </summary>
    Transform activeText;


    void Start()
    {

        ChangedWeaponText.text = "Weapon Changed!      (-" + Price.ToString() + " Fragments)";
        priceText.text = "For " + Price.ToString() + " Fragments";
        // Must be read before any OpenShop call changes CurrentWeapon's sprite.
        defaultSprite = CurrentWeapon.sprite;

        manager = GameManager.instance;
        playerInventory = manager.Player.GetComponent<PlayerInventory>();
        movement = playerInventory.GetComponent<PlayerMovement>();
        stats = movement.GetComponent<PlayerStats>();


        // The first child is the whole shop panel, which is shown and hidden as one.
        shop = transform.GetChild(0);
        // The static event is unsubscribed in OnDestroy, so a destroyed shop is not called later.
        FragmentUpgradeHoldingWeaponSlot.opened += OpenShop;
    }

    void OpenShop()
    {
        isActive = true;
        // Each opening starts with no selection, so a pick from an earlier visit cannot be bought
        // by mistake.
        whichWeapon = -1;

        shop.gameObject.SetActive(isActive);
        // These locks get true here and false in OnCloseShop. LockShoot is a counter in
        // GameManager, so each lock needs its matching unlock.
        playerInventory.LockInventory(isActive);
        if (playerInventory.opened)
        {
            playerInventory.CloseInventory();
        }

        movement.LockMove(isActive);
        manager.LockShoot(isActive);


        WeaponToChange.sprite = defaultSprite;
        // Slot 2 of ListOfEquipment is treated as the held weapon throughout this class.
        if (playerInventory.ListOfEquipment[2] == null)
        {
            noWeaponInHand = true;
            CurrentWeapon.sprite = defaultSprite;
            NoWeaponInInventoryText.gameObject.SetActive(true);
            // Leaves the no-weapon text showing with no timer; OnCloseShop hides it.
            return;


        }
        CurrentWeapon.sprite = playerInventory.ListOfEquipment[2].GetSprite();
    }

    public void changeWhichWeapon(int which)
    {
        StopLastText();
        if (noWeaponInHand) { return; }

        // A weapon number missing from the unlock shop's weaponUnlocked list clears the preview
        // and the selection.
        if (!unlockShop.weaponUnlocked.Contains(which))
        {
            WeaponToChange.sprite = defaultSprite;
            StartText(WeaponNotUnlockedText);
            whichWeapon = -1;
            return;
        }
        WeaponToChange.sprite = spriteList[which];
        whichWeapon = which;
    }

    public void ExchangeWeapon()
    {
        StopLastText();
        if (noWeaponInHand) { return; }

        if (playerInventory.ListOfEquipment[2] == null)
        {
            StartText(NoWeaponInInventoryText);
            return;
        }
        if (whichWeapon == -1)
        {
            StartText(chooseAWeaponText);
            return;
        }
      
        // If TryBuyFragments returns false nothing changes and the not-enough-fragments text shows
        // instead.
        if (stats.TryBuyFragments(Price))
        {
            WeaponToChange.sprite = defaultSprite;

       
            Weapon itemToChange = (Weapon)playerInventory.ListOfEquipment[2];
            // A new Weapon is built from the old one's level, price and rarity plus the chosen
            // kind, and the extra stat is copied over. It then replaces the old weapon in slot 2,
            // and UpdateInventory redraws the inventory UI.
            Weapon result = new Weapon(itemToChange.getLvL(), itemToChange.GetPrice(), whichWeapon,itemToChange.Rarity);
            result.changeExtraStat(itemToChange.extraStat);

            playerInventory.ListOfEquipment[2] = result; 
            playerInventory.UiInventory.UpdateInventory();
            StartText(ChangedWeaponText);

            whichWeapon = -1;
            return;
        }

        StartText(NotEnoughFragmentsText);
    }


    void Update()
    {
        if (isActive == true && Input.GetKeyDown(KeyCode.Tab))
        {
            OnCloseShop();
        }
    }

    void StartText(TextMeshProUGUI text)
    {
        // The old coroutine is stopped first so that its delayed hide and its reset of activeText
        // cannot affect a newer message.
        if (lastRoutine != null)
        {
            StopCoroutine(lastRoutine);
        }
        lastRoutine = StartCoroutine(ShowText(text));
    }

    void StopLastText()
    {
        if (lastRoutine != null) { StopCoroutine(lastRoutine); }
        if (activeText != null) { activeText.gameObject.SetActive(false); }
    }

    IEnumerator ShowText(TextMeshProUGUI text)
    {
        if (activeText != null) { activeText.gameObject.SetActive(false); }
        activeText = text.transform;
        text.gameObject.SetActive(true);
        // Each message stays visible for 1.5 seconds unless another message or StopLastText cuts
        // it short.
        yield return new WaitForSeconds(1.5f);
        text.gameObject.SetActive(false);
        activeText = null;
    }

    public void OnCloseShop()
    {
        isActive = false;
        // Cleared so the next opening checks slot 2 again.
        noWeaponInHand = isActive;
        shop.gameObject.SetActive(isActive);
        NoWeaponInInventoryText.gameObject.SetActive(isActive);
        playerInventory.LockInventory(isActive);
        movement.LockMove(isActive);
        manager.LockShoot(isActive);
    }

    private void OnDestroy()
    {
        FragmentUpgradeHoldingWeaponSlot.opened -= OpenShop;
    }

}
