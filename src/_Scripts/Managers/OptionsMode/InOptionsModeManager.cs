/*
 * Controls options mode, a paused state the player enters either with Escape or by walking into
 * the room's entrance trigger. Entering with Escape swaps the player's position with a stored room
 * point. active tracks the state: 0 off, 1 entered by Escape, 2 entered through the entrance, in
 * which case Escape is ignored. Entering pauses enemies, raises paused, locks shooting and
 * inventory, hides player projectiles and shows a bouncing text, and leaving reverses these steps.
 * Other scripts can forbid entry through the LockOptions counter, and Escape first defers to or
 * closes any open table, shop or inventory.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InOptionsModeManager : MonoBehaviour
{

    [SerializeField] private CraftingTable craftinTable;
    [SerializeField] private QuestsTable questsTable;
    [SerializeField] private ExchangeWeaponShopManager exchangeWeaponsShop;

    [SerializeField] private MainShop MainShop;
    private PlayerInventory playerInv;
    List<Table> objectsThatCanBeOpened = new List<Table>();
    private EnemyManager enemyManager;

    private Transform player;
    [SerializeField] private Transform textCont;
    [SerializeField] private Transform bouncingTextPf;
    [SerializeField] private Image redBackGroundForInteractable;
    [SerializeField] private SkillsManager skillsManager;
    [SerializeField] private BankShop BankShop;
    [SerializeField] private GameObject BlockingOb;

    public static event OnPause paused;
    public delegate void OnPause();
    public static event OnContinue continued;
    public delegate void OnContinue();


    public static InOptionsModeManager Instance { get; private set; }

    /// <summary>
    /// Number of LockOptions(true) calls not yet matched by LockOptions(false). When it is zero or
    /// below, Escape may enter options mode.
    /// </summary>
    int optsLock;
    int active = 0;


    public void LockOptions(bool lockOpts)
    {



        if (lockOpts)
        {
            optsLock++;
        }
        else
        {

            optsLock--;
        }

        if (optsLock > 0)
        {
            canEnterOptionsMode = false;
        }
        else
        {
            canEnterOptionsMode = true;
        }
    }


    private void Awake()
    {
        Instance = this;
        optsLock = 0;
        canEnterOptionsMode = true;
        active = 0;
        BlockingOb.SetActive(false);

        // Collects every Table in the scene once, in Awake. Tables created later are not seen by
        // checkForOpen.
        var types = FindObjectsOfType<MonoBehaviour>().OfType<Table>();

        objectsThatCanBeOpened = new List<Table>(types);

    }
    /// <summary>
    /// Flashes the red interactable background for 0.5 seconds and plays the error sound when
    /// Escape is refused.
    /// </summary>
    public IEnumerator UiInteractableRed()
    {


        redBackGroundForInteractable.enabled = true;

        AudioManager.Instance.ErrorAudio.PlayOneShot(AudioManager.Instance.PlayerCantEscSound);
        yield return new WaitForSeconds(0.5f);
        redBackGroundForInteractable.enabled = false;


    }
    Vector2 lastPos;
    EnterOptionsRoom triggerColl;
    private bool canEnterOptionsMode;

    private void Start()
    {


        // Child 0 marks the room point and child 1 holds the entrance trigger, so the order of
        // these children must not change.
        lastPos = transform.GetChild(0).position;
        triggerColl = this.transform.GetChild(1).gameObject.AddComponent<EnterOptionsRoom>();
        triggerColl.man = this;


        player = GameManager.instance.Player;
        playerInv = player.GetComponent<PlayerInventory>();
        enemyManager = EnemyManager.Instance;
    }

    public void isActive(bool isActive)
    {

        if (isActive)
        {
            // Each call with true is matched by one with false, which keeps GameManager's
            // shoot-lock counter balanced.
            GameManager.instance.LockShoot(true);
            AudioManager.Instance.PlayBackgroundClip(AudioManager.Instance.OptionsModeBG);
        }
        else
        {

            AudioManager.Instance.PlayLastBackgroundClip();
            GameManager.instance.LockShoot(false);
        }

        if (!isActive)
        {

            continued?.Invoke();
            // Runs before changeActiveProjectiles(true) below. Only projectiles active at this
            // moment are destroyed, and those hidden on entry are shown again.
            GameManager.instance.destroyAllProjectiles();

        }

        GameManager.instance.changeActiveProjectiles(!isActive);
        playerInv.CloseInventory();
        playerInv.LockInventory(isActive);

        if (!isActive)
        {
            // Removes the text created on entry by looking it up by name.
            Destroy(textCont.Find("BounceText").gameObject);
            return;
        }
        paused?.Invoke();
        Transform go = Instantiate(bouncingTextPf, textCont);
        go.gameObject.name = "BounceText";



    }


    public void FromEntrance()
    {
        // Walk-in mode sets 2, so Update ignores Escape until ExitEntrance sets 0 when the player
        // leaves the trigger.
        active = 2;
        isActive(true);
    }
    public void ExitEntrance()
    {
        active = 0;
        isActive(false);
    }
    bool checkForOpen()
    {

        foreach (Table ob in objectsThatCanBeOpened)
        {
            if (ob.isActive)
            {
                return true;
            }
        }

        return false;
    }
    void Update()
    {


        // Checks run in order. An open table or shop makes Escape return, the exchange shop and
        // inventory get closed, and a lock plays the red flash. Only then does Escape switch
        // between 0 and 1.
        if (Input.GetKeyDown(KeyCode.Escape) && active != 2)
        {


            if (checkForOpen()) { return; }
            if (BankShop.isActive) { return; }
            if (MainShop.isActive) { return; }
            if (questsTable.isActive) { return; }
            if (craftinTable.isActive) { return; }
            if (skillsManager.isActiveNow()) { return; }
            if (exchangeWeaponsShop.isActive) { exchangeWeaponsShop.OnCloseShop(); return; }
            if (playerInv.opened) { playerInv.CloseInventory(); return; }
            if (!canEnterOptionsMode) { StartCoroutine(UiInteractableRed()); return; }
            if (active == 0)
            {




                InitOptionsMode();
                return;
            }
            StopOptionMode();



        }
    }
    private void InitOptionsMode()
    {
        enemyManager.onPause(true);
        // The entrance trigger is turned off here so that moving the player into the room does not
        // also call FromEntrance.
        triggerColl.blocked(true);
        active = 1;
        var pos = player.transform.position;
        // Swaps positions so StopOptionMode's identical swap sends the player back. For example,
        // with the player at (5,3) and the room point at (0,0), the player ends at (0,0) and
        // lastPos becomes (5,3).
        player.transform.position = lastPos;
        lastPos = pos;
        BlockingOb.SetActive(true);
        isActive(true);
    }

    private void StopOptionMode()
    {
        enemyManager.onPause(false);
        active = 0;
        var pos = player.transform.position;
        player.transform.position = lastPos;
        lastPos = pos;
        BlockingOb.SetActive(false);
        isActive(false);
        // The trigger comes back on only after the player has been moved out of the room.
        triggerColl.blocked(false);
    }
}
