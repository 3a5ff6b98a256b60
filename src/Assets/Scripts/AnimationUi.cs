/*
 * Shows a modal unlock panel, a timed pop-up and a death screen, reachable through the static
 * Instance set in Awake. Each unlock request locks shooting, options, movement and the inventory,
 * closes the inventory and chest, and fills the panel. It then starts a coroutine that, after 2.5
 * seconds, lets any key press dismiss the panel through Update and StopUi. Requests made while a
 * panel is open are queued with a type code, and StopUi replays them one at a time, oldest first.
 * A pop-up lives for three seconds, and a new one replaces the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AnimationUi : MonoBehaviour
{
    /// <summary>
    /// First child of this object; it holds the unlock panel, whose children 1 to 4 the InitUi
    /// methods fill.
    /// </summary>
    private Transform UiShow;

    private PlayerInventory playerInv;

    private PlayerMovement movement;

    /// <summary>
    /// Set by Animation once the panel may be dismissed, so key presses during the first 2.5
    /// seconds are ignored by Update.
    /// </summary>
    private bool active;

    private Coroutine LastRoutine;

    /// <summary>
    /// True while an unlock panel is on screen; while it is set, new requests are queued instead of
    /// shown.
    /// </summary>
    private bool LastUi;

    [SerializeField]
    private Transform deathScreen;

    [SerializeField]
    private List<Transform> deathScreenAnimObjects = new List<Transform>();

    [SerializeField]
    private Transform PopUpUiPf;

    private bool isPopUp;

    private Transform lastPopUp;

    private Coroutine lastPopUpRoutine;

    private int _popUpTimer = 3;

    //Singelton

    public static AnimationUi Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        LastUi = false;
        Instance = this;
        // The panel starts hidden and only appears when an unlock request arrives.
        UiShow = this.transform.GetChild(0);
        UiShow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Freezes the player on the dead sprite and locks all input before revealing the death screen
    /// and its animated parts.
    /// </summary>
    public void InitDeathScreen() {
        GameManager.instance.Player.GetComponent<Animator>().enabled = false;
        GameManager.instance.Player.GetChild(0).GetComponent<SpriteRenderer>().sprite = EntitiesAssets.instance.PlayerDeadSprite;
        GameManager.instance.lockAll(true);
        deathScreen.gameObject.SetActive(true);
        StartCoroutine(DeathScreenAnim(deathScreenAnimObjects.Count));
    }

    /// <summary>
    /// Reveals one element every 0.2 seconds, counting down by starting a fresh coroutine for the
    /// next index. With three objects, indices 2, 1 and 0 appear at 0.2, 0.4 and 0.6 seconds, and
    /// the chain ends when the index reaches -1; an empty list ends at once.
    /// </summary>
    private IEnumerator DeathScreenAnim(int howMuch) {
        int next = howMuch - 1;
        if(next == -1) {
            yield break;
        }
        yield return new WaitForSeconds(0.2f);
        deathScreenAnimObjects[next].gameObject.SetActive(true);
        StartCoroutine(DeathScreenAnim(next));
    }

    /// <summary>
    /// Undoes InitDeathScreen and hides every animated part again, so the next death replays the
    /// reveal from the start.
    /// </summary>
    public void stopDeathScreen() {
        GameManager.instance.Player.GetComponent<Animator>().enabled = true;
        GameManager.instance.lockAll(false);
        deathScreen.gameObject.SetActive(false);
        foreach(Transform i in deathScreenAnimObjects) {
            i.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        playerInv = GameManager.instance.Player.GetComponent<PlayerInventory>();
        movement = playerInv.GetComponent<PlayerMovement>();
    }

    /// <summary>
    /// An empty header hides the header child; the body text always goes to child 1.
    /// </summary>
    public void InitUiPopUp(string PopUpHeader, string PopUpBody) {
        // The old pop-up and its timer are removed together; otherwise the old timer would later
        // destroy the newer pop-up through lastPopUp.
        if (isPopUp && lastPopUpRoutine != null) {
            Destroy(lastPopUp.gameObject);
            StopCoroutine(lastPopUpRoutine);
        }
        lastPopUp = Instantiate(PopUpUiPf, transform);
        if (PopUpHeader == "") {
            lastPopUp.GetChild(0).gameObject.SetActive(false);
        }
        else {
            lastPopUp.GetChild(0).GetComponent<TextMeshProUGUI>().text = PopUpHeader;
        }
        lastPopUp.GetChild(1).GetComponent<TextMeshProUGUI>().text = PopUpBody;
        isPopUp = true;
        lastPopUpRoutine = StartCoroutine(PopUpTimer());
    }

    private IEnumerator PopUpTimer() {
        yield return new WaitForSeconds(_popUpTimer);
        isPopUp = false;
        Destroy(lastPopUp.gameObject);
    }

    /// <summary>
    /// Appends " UNLOCKED!" to the name; while another panel is open the request is queued with
    /// type 0.
    /// </summary>
    public void InitUi(string UnlockedName, string UnlockedText, Sprite sprite)
    {
        if (LastUi)
        {
            UpcomingUis.Add(new AnimationInformation{ UnlockedName = UnlockedName, UnlockedText = UnlockedText, sprite = sprite, whichUi = 0 });
            return;
        }
        LastUi = true; 
        // These locks are released in StopUi; the inventory and personal chest are closed so
        // neither stays open behind the panel.
        GameManager.instance.LockShoot(true);
        InOptionsModeManager.Instance.LockOptions(true);
        movement.LockMove(true);
        playerInv.LockInventory(true);
        //close the open ui
        playerInv.CloseInventory();
        GameManager.instance.personalPlayerChest.CloseChest(false, false);
        LastRoutine = StartCoroutine(Animation());
        UiShow.gameObject.SetActive(true);
        //set Ui
        UiShow.GetChild(1).GetComponent<TextMeshProUGUI>().text = UnlockedText;
        UiShow.GetChild(2).GetComponent<Image>().sprite = sprite;
        UiShow.GetChild(3).GetComponent<TextMeshProUGUI>().text = UnlockedName + " UNLOCKED!";
        UiShow.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Same as InitUi, but the name is shown unchanged; queued as type 1.
    /// </summary>
    public void InitUiWithoutUnlocked(string UnlockedName, string UnlockedText, Sprite sprite)
    {
        if (LastUi)
        {
            UpcomingUis.Add(new AnimationInformation { UnlockedName = UnlockedName, UnlockedText = UnlockedText, sprite = sprite, whichUi = 1 });
            return;
        }
        LastUi = true;
        GameManager.instance.LockShoot(true);
        InOptionsModeManager.Instance.LockOptions(true);
        movement.LockMove(true);
        playerInv.LockInventory(true);
        //close the open ui
        playerInv.CloseInventory();
        GameManager.instance.personalPlayerChest.CloseChest(false, false);
        LastRoutine = StartCoroutine(Animation());
        UiShow.gameObject.SetActive(true);
        //set Ui
        UiShow.GetChild(1).GetComponent<TextMeshProUGUI>().text = UnlockedText;
        UiShow.GetChild(2).GetComponent<Image>().sprite = sprite;
        UiShow.GetChild(3).GetComponent<TextMeshProUGUI>().text = UnlockedName;
        UiShow.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Also activates an extra object and remembers it in lastAddon so StopUi can hide it; queued
    /// as type 2 with that object.
    /// </summary>
    public void InitUiWithoutUnlocked(string UnlockedName, string UnlockedText, Sprite sprite, Transform AddOn)
    {
        if (LastUi)
        {
            UpcomingUis.Add(new AnimationInformation { UnlockedName = UnlockedName, UnlockedText = UnlockedText, sprite = sprite, whichUi = 2, AddOnUi = AddOn });
            return;
        }
        LastUi = true;
        GameManager.instance.LockShoot(true);
        InOptionsModeManager.Instance.LockOptions(true);
        movement.LockMove(true);
        AddOn.gameObject.SetActive(true);
        lastAddon = AddOn;
        playerInv.LockInventory(true);
        //close the open ui
        playerInv.CloseInventory();
        GameManager.instance.personalPlayerChest.CloseChest(false, false);
        LastRoutine = StartCoroutine(Animation());
        UiShow.gameObject.SetActive(true);
        //set Ui
        UiShow.GetChild(1).GetComponent<TextMeshProUGUI>().text = UnlockedText;
        UiShow.GetChild(2).GetComponent<Image>().sprite = sprite;
        UiShow.GetChild(3).GetComponent<TextMeshProUGUI>().text = UnlockedName;
        UiShow.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Child 4 appears after 2 seconds, and dismissal is enabled half a second later.
    /// </summary>
    private IEnumerator Animation()
    {
        yield return new WaitForSeconds(2);
        UiShow.GetChild(4).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        active = true;
    }

    /// <summary>
    /// Requests that arrived while a panel was open, replayed from index 0 by StopUi.
    /// </summary>
    private List<AnimationInformation> UpcomingUis = new List<AnimationInformation>();

    private Transform lastAddon;

    /// <summary>
    /// Hides the panel and add-on, releases the locks taken by the InitUi methods, then shows the
    /// next queued request.
    /// </summary>
    private void StopUi()
    {
        // Cleared before the replay below, so the Init call shows the request instead of queueing
        // it again.
        LastUi = false;
        if(lastAddon != null) {
            lastAddon.gameObject.SetActive(false);
            lastAddon = null;
        }
        UiShow.gameObject.SetActive(false);
        InOptionsModeManager.Instance.LockOptions(false);
        playerInv.LockInventory(false);
        //unlocks the ui and the movement of the player
        GameManager.instance.LockShoot(false);
        movement.LockMove(false);
        if(UpcomingUis.Count > 0)
        {
            switch (UpcomingUis[0].whichUi)
            {
                case 0: InitUi(UpcomingUis[0].UnlockedName, UpcomingUis[0].UnlockedText, UpcomingUis[0].sprite); break;
                case 1:InitUiWithoutUnlocked(UpcomingUis[0].UnlockedName, UpcomingUis[0].UnlockedText, UpcomingUis[0].sprite); break;
                case 2:InitUiWithoutUnlocked(UpcomingUis[0].UnlockedName, UpcomingUis[0].UnlockedText, UpcomingUis[0].sprite, UpcomingUis[0].AddOnUi); break;
                default: throw new Exception("Something went wrong here!");
            }
            // The replay does not add to the list, so index 0 is still the entry just shown.
            UpcomingUis.RemoveAt(0);
        }
    }

    private void Update()
    {
        // Clearing active first means one key press closes only one panel; a replayed panel needs
        // its own 2.5 second wait.
        if (active && Input.anyKeyDown)
        {
            active = false;
            StopUi();
        }
    }
}

/// <summary>
/// A deferred panel request. whichUi selects the method StopUi calls: 0 is InitUi, 1 is
/// InitUiWithoutUnlocked without an add-on, and 2 is InitUiWithoutUnlocked with AddOnUi.
/// </summary>
internal class AnimationInformation
{
    public Transform AddOnUi { get; set; }
    public string UnlockedName { get; set; }
    public string UnlockedText { get; set; }
    public Sprite sprite { get; set; }
    public int whichUi {get; set;}
}
