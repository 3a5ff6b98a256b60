/*
 * Testing tools: key shortcuts in Update, gated by the static debug flag, give items, gold,
 * experience and damage. UI callbacks parse enemy, enchant and level choices from input fields and
 * spawn matching enemies as children of this object. Spawned enemies are tracked in EnemyList so
 * they can be paused, resumed, or all killed when a HealthBar death event arrives with code 3, the
 * value F1 writes into GameManager.whichDeath.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using TMPro;
using UnityEngine.UI;

public class DebugClass : MonoBehaviour, ILoadSave
{

    private PlayerInventory _playerInventory;

    private PlayerStats _playerStats;

    [SerializeField]
    public static bool debug = true;

    [SerializeField]
    private ResetNpc resetNpc;

    private bool isBoss;

    [SerializeField]
    private EnemyStatsCalculator EnemyStatsCalculator;

    private List<Transform> EnemyList = new List<Transform>();

    private int whichLvL;

    /// <summary>
    /// -1 means no type was chosen, so SpawnEnemy picks a random one.
    /// </summary>
    private int whichEnemy = -1;

    /// <summary>
    /// -1 after rejected input; passed unchanged to InitCustomEnemy.
    /// </summary>
    private int whichEnchant = -1;

    [SerializeField]
    private TextMeshProUGUI whichEnemyText;

    [SerializeField]
    private TMP_InputField textEnchant, textEnemy, textLvL;

    [SerializeField]
    private TextMeshProUGUI whichEnchantText, whichLvLText;

    [SerializeField]
    private Transform DebugUI;

    [SerializeField]
    private Vector2 debugPos;

    private Transform Player;

    private bool firstLoad;

    public void ChangeBoss(bool active) {
        this.isBoss = active;
    }

    private void Start() {
        HealthBar.OnDeath += ClearEnemies;
        Player = GameManager.instance.Player;
        _playerInventory = Player.GetComponent<PlayerInventory>();
        _playerStats = _playerInventory.GetComponent<PlayerStats>();
    }

    /// <summary>
    /// Indices outside 0 to 11 are replaced by a random one, because integer Random.Range excludes
    /// its upper bound of 12; for example, AddWeapon(15) gives a random weapon.
    /// </summary>
    public void AddWeapon(int which) {
        int whichWeapon= which;
        if (which > 11 || which < 0) {
            whichWeapon= Random.Range(0, 12);
        }
        Weapon randomWeapon = new Weapon(0, 0, whichWeapon, 0);
        _playerInventory.AddItem(randomWeapon);
    }

    public void ExitDebugMode() {
        GameManager.instance.Player.position = new Vector3(0.17f, -2.973f);
    }

    /// <summary>
    /// A value of 15 or more, or text that int.Parse cannot read, resets the choice to -1 and shows
    /// the rejection message.
    /// </summary>
    public void ChangeEnchant() {
        try {
            whichEnchant = int.Parse(textEnchant.text);
            if (whichEnchant >= 15) {
                whichEnchantText.text = "Current Enchant: not viable!";
                whichEnchant = -1;
                return;
            }
            whichEnchantText.text = "Current Enchant: " + textEnchant.text;
        }
        catch {
            whichEnchantText.text = "Current Enchant: not viable! (between 0, 15)";
            whichEnchant = -1;
        }
    }

    /// <summary>
    /// Accepts 0 to 13; anything else resets the choice to -1, so SpawnEnemy picks a random type.
    /// </summary>
    public void WhichEnemy() {
        try {
            whichEnemy = int.Parse(textEnemy.text);
            if (whichEnemy >= 14 || whichEnemy < 0) {
                whichEnemyText.text = "Current Enemy: not viable! (between 0, 14)";
                whichEnemy = -1;
                return;
            }
            whichEnemyText.text = "Current Enemy: " + textEnemy.text;
        }
        catch {
            whichEnemyText.text = "Current Enemy: not viable! (between 0, 14)";
            whichEnemy = -1;
        }
    }

    /// <summary>
    /// Negative or unreadable levels fall back to 0.
    /// </summary>
    public void WhichLvL() {
        try {
            whichLvL = int.Parse(textLvL.text);
            if (whichLvL < 0) {
                whichLvLText.text = "Current LvL: not viable! (positive Number)";
                whichLvL = 0;
                return;
            }
            whichLvLText.text = "Current LvL: " + textLvL.text;
        }
        catch {
            whichLvLText.text = "Current LvL: not viable! (positive Number)";
            whichLvL = 0;
        }
    }

    /// <summary>
    /// Runs on every HealthBar death event but acts only for code 3. The list is copied and cleared
    /// first, so Die runs over a snapshot, and the null checks skip enemies Unity has already
    /// destroyed.
    /// </summary>
    public void ClearEnemies(int whichDeath) {
        if(whichDeath != 3) {
            return;
        }
        List<Transform> copy = new List<Transform>(EnemyList);
        EnemyList.Clear();
        foreach(Transform i in copy) {
            if(i != null) {
                i.GetComponent<IEnemy>().Die(false);
            }
        }
    }

    /// <summary>
    /// Uses the chosen type or a random one from 0 to 13, and records the instance for
    /// ClearEnemies, PauseEnemies and ContinueEnemies.
    /// </summary>
    public void SpawnEnemy() {
        int i = whichEnemy;
        if(i == -1) {
            i = Random.Range(0, 14);
        }
        EnemyList.Add(initDebugEnemy(i, isBoss, whichEnchant));
    }

    /// <summary>
    /// Instantiates the prefab for the type under this object and configures it with the current
    /// boss flag, enchant and level; three further integer arguments are random, drawn from 0 to 2,
    /// 0 to 99 and 0 to 10.
    /// </summary>
    private Transform initDebugEnemy(int which, bool isBoss, int whichEnchant) {
        EnemyManager manager = EnemyManager.Instance;
        Transform enemyInstance = Instantiate(manager.EnemyPfList[which], transform);
        List<Enemy> AddedEnemies = new List<Enemy>();
        enemyInstance.GetComponent<Enemy>().InitCustomEnemy(which, 1, 1, GameManager.instance.Player.GetComponent<PlayerStats>().getEnemySlowMod(), EntitiesAssets.instance.deadEnemies[which], isBoss, Random.Range(0, 3), Random.Range(0, 100), Random.Range(0, 11), whichEnchant, manager, manager.targetGiverPf, whichLvL, false, false, ref AddedEnemies);
        return enemyInstance;
    }

    public void ExitWindow() {
        DebugUI.gameObject.SetActive(!DebugUI.gameObject.activeSelf);
    }

    public void PauseEnemies() {
        // Iterates a copy and skips destroyed entries.
        List<Transform> copy = new List<Transform>(EnemyList);
        foreach(Transform i in copy) {
            if (i != null) {
                i.GetComponent<Enemy>().Pause();
            }
        }
    }

    public void ContinueEnemies() {
        List<Transform> copy = new List<Transform>(EnemyList);
        foreach (Transform i in copy) {
            if (i != null) {
                i.GetComponent<Enemy>().Continue();
            }
        }
    }

    private void Update()
    {
        // F1 moves the player to debugPos and sets the death code that ClearEnemies acts on.
        if(Input.GetKeyDown(KeyCode.F1) && debug) {
            GameManager.instance.Player.position = debugPos;
            GameManager.instance.whichDeath = 3;
        }
        if(Input.GetKeyDown(KeyCode.F2) && debug) {
            ExitWindow();
        }
        if (Input.GetKeyDown(KeyCode.C) && debug)
        {
            _playerInventory.addArtifact(Random.Range(0, 10));
        }
        if (Input.GetKeyDown(KeyCode.Keypad0) && debug) {
            AddWeapon(4);
            _playerInventory.AddItem(new Item { itemType = Item.Itemtype.SkullKey, LvL = 0});
            _playerInventory.AddItem(new Item { itemType = Item.Itemtype.SkullKey, LvL = 1 });
            _playerInventory.AddItem(new Item { itemType = Item.Itemtype.SkullKey, LvL = 2 });
            _playerInventory.AddItem(new Item { itemType = Item.Itemtype.Healthpot});
        }
        if(Input.GetKeyDown(KeyCode.N) && debug) {
            _playerStats.takeDamage(1, -1, null);
        }
        if (Input.GetKeyDown(KeyCode.KeypadMultiply) && debug) {
            int i = 5000;
            _playerStats.AddExpWichLuckInclude(i);
            _playerStats.AddGoldWithLuckInclude(i);
        }
        if (Input.GetKeyDown(KeyCode.KeypadDivide) && debug)
        {
            _playerStats.ChangeGold(-1000);
        }
        if (Input.GetKeyDown(KeyCode.I) && debug)
        {
            // Toggling isTrigger lets the player collider pass through solid colliders.
            Player.GetComponent<BoxCollider2D>().isTrigger = !Player.GetComponent<BoxCollider2D>().isTrigger;
            Debug.Log("Enabling/Disabling Flying here for debug");
        }
        if(Input.GetKeyDown(KeyCode.F) && debug) {
            resetNpc.ResetAll();
        }
        if (Input.GetKeyDown(KeyCode.Keypad1) && debug) {
            EnemyStatsCalculator.Simulate(true);
        }
        if ((Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.L)) && debug) {
            Debug.Log("DUNGEON LVL UP HERE FOR DEBUGG");
            // The loop body runs once, so each press calls DebugLvLChange once.
            for (int i = 0; i < 1; i++) {
                EnemyManager.Instance.DebugLvLChange();
            }
        }
    }

    public void LoadData(DataToLoadSave data)
    {
        firstLoad = data.firstLoad;
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // Stores true whatever value was loaded.
        data.firstLoad = true;
    }
}
