/*
 * Scene singleton that other scripts reach through GameManager.instance for the player transform,
 * UI references and shared locks. Awake reads the player name and class from two files in
 * Application.persistentDataPath and throws if either is invalid. instance is set only at the end
 * of Awake, so scripts that use it in Start depend on those checks passing. Shooting is gated by a
 * counter that LockShoot raises and lowers, and lockAll passes one flag to movement, shooting and
 * options locks. Projectile children of the player are recognised by a name starting with "*".
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

[RequireComponent(typeof(ItemWorldManager))]
public class GameManager : MonoBehaviour, IResetable
{

    string saveNameFile = "NameData";
    string whichClassFile = "ClassData";


    private System.Version thisVersion;
    string FilePath;
    public int whichDeath { get; set; }
    public string PlayerName { get; private set; }

    [SerializeField] public PersonalPlayerChest personalPlayerChest;
    [SerializeField] public AudioSource PlayerAudioSource;

    [SerializeField] public Transform DragDropContainer;

    /// <summary>
    /// changeNormalMode raises this with the new value. ResetThis sets the flag back to true
    /// without raising it.
    /// </summary>
    public static event OnNormalModeChange OnModeChange;
    public delegate void OnNormalModeChange(bool isNormalMode);

    public Transform MainNavMesh;
    public Transform DungeonNavMesh;

    [SerializeField] public Canvas mainCanvas;
    [SerializeField] public InteractableUi InteractableUi;
    [SerializeField] public UIPlayerInventory UiInventory;
    public BuffsManager buffManager;
    public Image InteractESlider;

    [SerializeField] public List<Transform> petsPositions = new List<Transform>();

    /// <summary>
    /// Number of LockShoot(true) calls not yet matched by LockShoot(false). canShoot is true
    /// whenever this is zero or below.
    /// </summary>
    int shootLock = 0;
    bool canShoot=false;

    public int whichClass = 0;

    [SerializeField] public TextMeshProUGUI shiftModifiableText;



    bool isNormalMode = true;
    public void changeNormalMode(bool isNormalMode)
    {
        this.isNormalMode = isNormalMode;
        OnModeChange?.Invoke(this.isNormalMode);
    }


    public IEnumerable<IItemContainer> getIItemContainers()
    {
        // Scans every MonoBehaviour in the scene on each call.
        return FindObjectsOfType<MonoBehaviour>().OfType<IItemContainer>();
    }

    /// <summary>
    /// Returns canShoot, which is true when shooting is allowed.
    /// </summary>
    public bool getShootLock()
    {
        return canShoot;
    }

    [SerializeField] public Transform Player;
    public PlayerStats playerStats;

    [SerializeField] public Transform PetsContainer;

    public void LockMovement(bool move)
    {
        Player.GetComponent<PlayerMovement>().LockMove(move);
    }
    public void LockOptions(bool options)
    {
        InOptionsModeManager.Instance.LockOptions(options);
    }

    public void lockAll (bool lockAll)
    {

        LockMovement(lockAll);
        LockShoot(lockAll);
        LockOptions(lockAll);
    }

    /// <summary>
    /// Locks stack: two true calls and then one false call leave shootLock at 1, so shooting stays
    /// off until a second false call.
    /// </summary>
    public void LockShoot(bool lockShoot)
    {
        if (lockShoot)
        {
            shootLock++;
        }
        else
        {

            shootLock--;
        }

        if (shootLock > 0)
        {
            canShoot = false;
        }
        else
        {
            canShoot = true;
        }
    }

    public bool GetNormalMode()
    {
        return isNormalMode;
    }

    public static GameManager instance { get; private set; }

    private void Awake()
    {
        playerStats = Player.GetComponent<PlayerStats>();
        


        // Both files are opened with FileMode.Open, so a missing file makes the FileStream
        // constructor throw before any check below.
        FilePath = Application.persistentDataPath;
        // <============================= GET PLAYER NAME
        using (FileStream fs = new FileStream(Path.Combine(FilePath, saveNameFile), FileMode.Open))
        using (StreamReader sr = new StreamReader(fs))
        {
            PlayerName = sr.ReadToEnd();
        }

        using (FileStream fs = new FileStream(Path.Combine(FilePath, whichClassFile), FileMode.Open))
        using (StreamReader sr = new StreamReader(fs))
        {
            // The whole file text must exactly equal one of four strings to set whichClass to 1
            // through 4. Any other content leaves it at 0.
            string file = sr.ReadToEnd();
            if (file == "Zoomer23")
            {
                whichClass = 1;
            }
            if (file == "Boomer12")
            {
                whichClass = 2;
            }
            if (file == "BabyBoomer45")
            {
                whichClass = 3;
            }
            if (file == "GigaZoomer67")
            {
                whichClass = 4;
            }
        }
        // The throw ends Awake, so the setup below and the instance assignment never run.
        if (whichClass == 0)
        {
            Application.Quit();
            throw new Exception("Player Class File was Corrupted and is unvalid now!");
        }

        // A name shorter than 3 characters or containing a space is rejected the same way.
        if (PlayerName == "" || PlayerName.Length < 3 || PlayerName.Contains(" "))
        {
            Application.Quit();
            throw new Exception("Player Name File was Corrupted and is unvalid now!");
        }

        // The welcome message is skipped when DebugClass.debug is set.
        if (!DebugClass.debug)
        {
            StartCoroutine(StartingMessage());
        }

        canShoot = true;
        shootLock = 0;
        mainCanvas.gameObject.SetActive(true);
        isNormalMode = true;
        instance = this;
    }

    IEnumerator StartingMessage()
    {
        // The welcome panel appears through AnimationUi after 0.5 seconds and includes the player
        // name in upper case.
        yield return new WaitForSeconds(.5f);
        AnimationUi.Instance.InitUiWithoutUnlocked("WELCOME TO 'JUST ONE DUNGEON'", "THANK YOU FOR PARTICIPATING IN 'JUST ONE DUNGEON' VERSION 0.21 PLEASE SUBMIT ANY BUG YOU MAY FIND.\nHAVE FUN " + PlayerName.ToUpper() + ". ~Ixteza", ItemAssets.Instance.Heart);
       
    }


    public void destroyAllProjectiles()
    {
        // Searches only direct children of Player. Active children whose name starts with "*" are
        // destroyed; inactive ones are kept.
        foreach (Transform child in Player)
        {

            if (child.name.StartsWith("*") && child.gameObject.activeSelf)
            {
                Destroy(child.gameObject);
            }
        }

    }
    /// <summary>
    /// Shows or hides those same "*" children without destroying them. InOptionsModeManager hides
    /// them for the length of options mode.
    /// </summary>
    public void changeActiveProjectiles(bool active)
    {
        foreach (Transform child in Player)
        {

            if (child.name.StartsWith("*"))
            {
                child.gameObject.SetActive(active);
            }
        }
    }


    [SerializeField] private ItemWorldManager itemWorldManager;
    public void SpawnItem(Item item, Vector3 pos)
    {

        // Passes the item to ItemWorldManager, which places it on the NavMesh near pos.
        itemWorldManager.SpawnItemWorld(item, pos);

    }

    public void ResetThis()
    {
        isNormalMode = true;
    }

    public void StandartStats()
    {
    }
}
