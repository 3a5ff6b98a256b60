/*
 * Records the highest values the player has reached for damage, health, a summed group of other
 * stats, gold and experience, plus the top item level and rarity found across inventory,
 * equipment, world items and the personal chest. Update samples these every checkingProgressSecs
 * seconds through CheckProgress, which merges each sample into currentProgress and keeps the
 * per-field maxima. On a longer interval ResetProgress clears the record and samples again, so the
 * maxima restart from the current values. Start must run before the first sample, because
 * CheckProgress reads the stats and inventory that Start fetches. currentProgress is written to
 * and read from six slots of PIPArray for saving.
 */
using UnityEngine;

public class IndividualPlayerProgress : MonoBehaviour, IResetable, ILoadSave {
    #region  ///Variables

    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one reachable here.
    /// </summary>
    public static IndividualPlayerProgress Instance { get; private set; }

    private PlayerStats _playerStats;
    private PlayerInventory _playerInventory;
    /// <summary>
    /// Time.time of the last sample, compared against checkingProgressSecs in Update.
    /// </summary>
    private float lastCheck;
    private float lastNewProgress;
    [SerializeField] private int checkingProgressSecs = 10;
    /// <summary>
    /// Minutes, converted to seconds in Update; with the default of 1 the record restarts after
    /// more than 60 seconds.
    /// </summary>
    [SerializeField] private int gettingNewOverallProgressMins = 1;

    #endregion

    #region  ///Monobehavoirs

    private void Awake() {
        Instance = this;
        lastCheck = Time.time;
        lastNewProgress = Time.time;
        currentProgress = new PlayerProgressStruct().startingStruct;
    }

    private void Start() {
        // Needs GameManager.instance.playerStats assigned and a PlayerInventory on that same
        // GameObject; both are read on every CheckProgress.
        _playerStats = GameManager.instance.playerStats;
        _playerInventory = _playerStats.GetComponent<PlayerInventory>();
    }

    private void Update() {
        // Strict greater-than, so with 10 seconds a sample runs on the first frame after 10
        // seconds have passed, not exactly at 10.
        if (Time.time - lastCheck > checkingProgressSecs) {
            CheckProgress();
            lastCheck = Time.time;
        }

        if (Time.time - lastNewProgress > gettingNewOverallProgressMins * 60) {
            ResetProgress();
            lastNewProgress = Time.time;
        }
    }

    #endregion

    #region  ///local Methodes

    /// <summary>
    /// Returns the larger of the two values: CheckStat(7, 4) and CheckStat(4, 7) both give 7. It is
    /// used by the item scans and by the struct constructor to keep maxima.
    /// </summary>
    private static int CheckStat(int oldstat, int stat) {
        if (oldstat < stat) {
            return stat;
        }

        return oldstat;
    }

    private void ResetProgress() {
        // Replaces the record with an all-zero struct before sampling, so the merge in
        // CheckProgress keeps no old maxima and the result holds only the current values.
        currentProgress = new PlayerProgressStruct();
        CheckProgress();
    }

    private void CheckProgress() {
        //Vars
        var lvl = 0;
        var rarity = 0;
        var damage = _playerStats.getDmg();
        var health = _playerStats.getCurrentHealth();
        var otherStats = _playerStats.GetAbilityPower();
        // The cast drops the fraction, so an attack speed modifier of 1.7 adds 1.
        otherStats += (int) _playerStats.getAttackSpeedMod();
        otherStats += _playerStats.getFragments();
        otherStats += _playerStats.GetLifeSteal();
        otherStats += _playerStats.GetThornstat();

        var gold = _playerStats.GetGold();
        var exp = _playerStats.GetExp();

        //Check Item



        foreach (var item in _playerInventory.ListOfItems)
            if (item != null) {
                lvl = CheckStat(lvl, item.getLvL());
                rarity = CheckStat(rarity, item.Rarity);
            }

        foreach (var item in _playerInventory.ListOfEquipment)
            if (item != null) {
                lvl = CheckStat(lvl, item.getLvL());
                rarity = CheckStat(rarity, item.Rarity);
            }

        foreach (var item in ItemWorldManager.Instance.GetALlItemsInWorld())
            if (item != null) {
                lvl = CheckStat(lvl, item.getLvL());
                rarity = CheckStat(rarity, item.Rarity);
            }

        foreach (var item in GameManager.instance.personalPlayerChest.ItemsInChest)
            if (item != null) {
                lvl = CheckStat(lvl, item.getLvL());
                rarity = CheckStat(rarity, item.Rarity);
            }


        // Merges with the previous record field by field, so each field only grows until the next
        // reset: a stored Gold of 120 and current gold of 80 keep 120.
        currentProgress = new PlayerProgressStruct(currentProgress, damage, health, otherStats, gold, lvl, rarity, exp);
    }

    public void ResetThis() { 
        currentProgress = new PlayerProgressStruct().startingStruct;
    }

    public void StandartStats() {
    }

    #endregion



    #region  ///Data Storage and manipulation

    public struct PlayerProgressStruct {
        public int Damage;
        public int Health;
        public int otherStats;
        public int Gold;
        public int Lvl;
        public int Exp;
        public int rarity;

        /// <summary>
        /// Zeroes the listed fields on the copy it is called on and returns that copy; it
        /// initialises and resets currentProgress.
        /// </summary>
        internal PlayerProgressStruct startingStruct {
            get {
                Damage = 0;
                Health = 0;
                otherStats = 0;
                Gold = 0;
                Lvl = 0;
                rarity = 0;
                return this;
            }
        }

        public PlayerProgressStruct(PlayerProgressStruct oldStruct, int Damage, int Health, int otherStats, int Gold,
            int Lvl, int rarity, int Exp) {
            this.Damage = CheckStat(oldStruct.Damage, Damage);
            this.Health = CheckStat(oldStruct.Health, Health);
            this.otherStats = CheckStat(oldStruct.otherStats, otherStats);
            this.Gold = CheckStat(oldStruct.Gold, Gold);
            this.Lvl = CheckStat(oldStruct.Lvl, Lvl);
            this.rarity = CheckStat(oldStruct.rarity, rarity);
            this.Exp = CheckStat(oldStruct.Exp, Exp);
        }
    }

    public PlayerProgressStruct currentProgress;


    /// <summary>
    /// Slot order must match SaveData: 0 Damage, 1 Health, 2 Exp, 3 Gold, 4 otherStats, 5 Lvl.
    /// </summary>
    public void LoadData(DataToLoadSave data) {
        currentProgress.Damage = data.PIPArray[0];
        currentProgress.Health = data.PIPArray[1];
        currentProgress.Exp = data.PIPArray[2];
        currentProgress.Gold = data.PIPArray[3];
        currentProgress.otherStats = data.PIPArray[4];
        currentProgress.Lvl = data.PIPArray[5];
    }

    public void SaveData(ref DataToLoadSave data) {
        data.PIPArray[0] = currentProgress.Damage;
        data.PIPArray[1] = currentProgress.Health;
        data.PIPArray[2] = currentProgress.Exp;
        data.PIPArray[3] = currentProgress.Gold;

        data.PIPArray[4] = currentProgress.otherStats;
        data.PIPArray[5] = currentProgress.Lvl;
    }

    #endregion
}
