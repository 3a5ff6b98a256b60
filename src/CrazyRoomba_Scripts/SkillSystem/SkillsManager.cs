/*
 * Builds the player's skill tree for the chosen class, opens and closes its panel, and saves
 * upgrade progress. At Start it reads GameManager's class choice and attaches Skill components to
 * its own GameObject. Each skill gets an index that serves as its Id, its position in skillList
 * and its slot in the saved count list. Each skill is also bound to a button under UI and given
 * its loaded upgrade count, so LoadData must run before Start for saved counts to apply. The panel
 * opens with E only while the player is inside this object's trigger, and closes with Escape.
 * canBeUpgraded holds the prerequisite table, and the error methods share one coroutine slot so
 * only one message shows at a time.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class SkillsManager : MonoBehaviour, ILoadSave, IResetable {

    [SerializeField] public Transform ArrowRainPf;
    [SerializeField] public Transform ShieldPf;
    [SerializeField] public Transform SkillsProjectilePf;
    [SerializeField] public Transform TrapPf;
    [SerializeField] public Transform AoeHook;
    [SerializeField] private Transform PressXtoOpen;
    [SerializeField] private Transform UI;
    /// <summary>
    /// Holds the running error-message coroutine so a new error can cancel the previous one's 1.5
    /// second timer. It is never reset to null, so every error after the first goes through
    /// StopAllError.
    /// </summary>
    Coroutine lastRoutine;
    [SerializeField] private TextMeshProUGUI cantBeUpgradedText;
    [SerializeField] private TextMeshProUGUI MaxUpgradedText;
    [SerializeField] private TextMeshProUGUI NotEnoughSkillPointsText;
    [SerializeField] public List<UiAbility> UiAbilities;
    [SerializeField] private Transform AbilitiesUi;
    
    private List<Skill> skillList = new List<Skill>();
    /// <summary>
    /// Upgrade counts taken from the save by LoadData and indexed like skillList. It stays empty on
    /// a fresh game, in which case every skill starts at 0.
    /// </summary>
    private List<int> LoadedUpgradedCounts = new List<int>();
    [SerializeField] private Transform ToolTipForSkills;

    private bool isActive;
    private bool canOpen;
    private bool openedOnce = false;

    public bool isActiveNow()
    {
        return isActive;
    }
    
    /// <summary>
    /// Asks every skill to re-evaluate whether it can be upgraded, for example after a prerequisite
    /// was skilled. With no skills, as in the Thorn class, it does nothing.
    /// </summary>
    public void CheckAll()
    {
        foreach (var a in skillList)
        {
            a.CheckIfCanBeUpgraded();
        }
    }

    public void ShowToolTip(string text) {
        // The tooltip text is read from the first child of ToolTipForSkills, so that child must
        // carry a TextMeshProUGUI.
        ToolTipForSkills.GetChild(0).GetComponent<TextMeshProUGUI>().text = text;
        ToolTipForSkills.gameObject.SetActive(true);
    }

    public void ChangeToolTipText(string text) {
        ToolTipForSkills.GetChild(0).GetComponent<TextMeshProUGUI>().text = text;
    }

    public void OnToolTipExit() {
        ToolTipForSkills.gameObject.SetActive(false);
    }

    private void Start() {
        // The class value is stored as an int and compared against the ClassType values. An
        // unmatched value builds no skills and leaves skillList empty.
        switch (GameManager.instance.whichClass) {
            case (int) ClassType.ROGUE:
                StartRogueClass();
                break;
            case (int) ClassType.TANK:
                StartTankClass();
                break;
            case (int) ClassType.PALADIN:
                StartPaladinClass();
                break;
            case (int) ClassType.THORN:
                StartThornClass();
                break;
        }
    
    }

    public void AlreadyMaxUpgradedError()
    {
        if (lastRoutine!=null)
        {
            // Hides all three messages and stops the old timer first, so an error raised while
            // another is showing replaces it instead of stacking.
            StopAllError();
        }
        lastRoutine = StartCoroutine((Error(MaxUpgradedText)));
    }
    public void CantBeUpgradedError()
    {
        if (lastRoutine!=null)
        {
            StopAllError();
        }
        lastRoutine = StartCoroutine((Error(cantBeUpgradedText)));
    }
    public void NotEnoughSkillPoints()
    {
        if (lastRoutine!=null)
        {
            StopAllError();
        }
        lastRoutine = StartCoroutine((Error(NotEnoughSkillPointsText)));
    }

    void StopAllError()
    {
        cantBeUpgradedText.gameObject.SetActive(false);
        MaxUpgradedText.gameObject.SetActive(false);
        NotEnoughSkillPointsText.gameObject.SetActive(false);

        if (lastRoutine!=null)
        {
            StopCoroutine(lastRoutine);
        }
    }
    /// <summary>
    /// Shows one message, waits 1.5 seconds and hides it again. StopAllError can cut this short,
    /// and it also hides the text itself.
    /// </summary>
    IEnumerator Error(TextMeshProUGUI text)
    {
        text.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        text.gameObject.SetActive(false);
    }

    /// <summary>
    /// Prerequisite table indexed by skill Id. Id 0 is the root and is always allowed. 2 needs 0; 3
    /// needs 2; 4 needs 0, 1 and 2; 5 needs 1; 6 needs 5; 7 needs 3; 8 and 9 need 7; 10 and 11 need
    /// 6. Id 1 falls through to the last line and needs 0. For example, Id 7 returns
    /// skillList[3].isSkilled().
    /// </summary>
    public bool canBeUpgraded(int Id)
    {
        
        if (Id==0)
        {
            return true;
        }
        
        if (Id == 4)
        {
            return skillList[0].isSkilled() && skillList[1].isSkilled() && skillList[2].isSkilled();
        }

        if (Id == 5)
        {
            return skillList[1].isSkilled();
        }

        if (Id == 3)
        {
            return skillList[2].isSkilled();
        }

        if (Id == 6)
        {
            return skillList[5].isSkilled();
        }

        if (Id == 7)
        {
            return skillList[3].isSkilled();
        }

        if (Id == 2)
        {
            return skillList[0].isSkilled();
        }

        if (Id == 8 || Id == 9 )
        {
            return skillList[7].isSkilled();
        }

        if (Id == 11 || Id == 10)
        {
            return skillList[6].isSkilled();
        }

        // Fallback: any Id not matched above depends on the skill just before it.
        return skillList[Id-1].isSkilled();
    }

    private void StartRogueClass() {
        RemoveOldManagers();
        // The loop index is the skill Id. Every index from 0 to 11 has its own case, so each
        // builds one specific skill type. Slots 0, 9 and 11 hold the active abilities here: dash,
        // arrow rain and invincibility.
        for (var i = 0; i < 12; i++) {
            switch (i) {
                case 0:
                    skillList.Add(transform.AddComponent<DashSkill>());
                    break;
                case 1:
                    skillList.Add(transform.AddComponent<DamageIncreaseSkill>());
                    break;
                case 5:
                    skillList.Add(transform.AddComponent<IncreasesDefenseSkill>());
                    break;
                case 6:
                    skillList.Add(transform.AddComponent<PetDmgIncrease>());
                    break;
                case 10:
                    skillList.Add(transform.AddComponent<IncreaseAbilityDamage>());
                    break;
                case 11:
                    skillList.Add(transform.AddComponent<InvincibleSkill>());
                    break;

                case 4:
                    skillList.Add(transform.AddComponent<MoreHealthSkill>());
                    break;
                case 2:
                    skillList.Add(transform.AddComponent<IncreaseGoldIncome>());
                    break;
                case 3:
                    skillList.Add(transform.AddComponent<IncreaseExpDropped>());
                    break;
                case 7:
                    skillList.Add(transform.AddComponent<IncreaseLuck>());
                    break;
                case 8:
                    skillList.Add(transform.AddComponent<IncreaseAnimaMod>());
                    break;
                case 9:
                    skillList.Add(transform.AddComponent<ArrowRainSkill>());
                    break;

                default:
                    skillList.Add(transform.AddComponent<MoreHealthSkill>());
                    break;
            }
            var upgraded = 0;

            // A shorter or empty saved list leaves the remaining skills at 0 upgrades.
            if (LoadedUpgradedCounts.Count > i)
            {
                upgraded = LoadedUpgradedCounts[i];
            }
            // Buttons are taken from UI's children starting at index 2, so skill i binds to child
            // i+2. UI must therefore have at least 14 children for the twelve skills.
            skillList[i].SetSkill(i, this, UI.GetChild(i + 2).GetComponent<Button>(),upgraded);
        }
    }

    private void StartPaladinClass() {
        RemoveOldManagers();
        gameObject.AddComponent<PaladinManager>();
        // The Paladin builds a single skill in slot 0, and PaladinManager is added alongside it.
        for (var i = 0; i < 1; i++) {
            switch (i) {
                case 0:
                    skillList.Add(transform.AddComponent<ShieldHolyStone>());
                    break;
            }
            var upgraded = 0;

            if (LoadedUpgradedCounts.Count > i)
            {
                upgraded = LoadedUpgradedCounts[i];
            }
            skillList[i].SetSkill(i, this, UI.GetChild(i + 2).GetComponent<Button>(),upgraded);
        }
    }

    private void StartThornClass() {
        RemoveOldManagers();
        // The Thorn class adds no skills, so skillList stays empty and SaveData writes an empty
        // count list.
        gameObject.AddComponent<ThornosManager>();
    }

    private void StartTankClass() {
        RemoveOldManagers();
        for (var i = 0; i < 12; i++) {
            switch (i) {
                case 0:
                    skillList.Add(transform.AddComponent<ShieldSkill>());
                    break;
                case 1:
                    skillList.Add(transform.AddComponent<DamageIncreaseSkill>());
                    break;
                case 5:
                    skillList.Add(transform.AddComponent<IncreasesDefenseSkill>());
                    break;
                case 6:
                    skillList.Add(transform.AddComponent<PetDmgIncrease>());
                    break;
                case 10:
                    skillList.Add(transform.AddComponent<IncreaseAbilityDamage>());
                    break;
                case 11:
                    // Same tree as the Rogue, except slots 0, 9 and 11 hold shield, trap and hook
                    // abilities.
                    skillList.Add(transform.AddComponent<AoeHook>());
                    break;

                case 4:
                    skillList.Add(transform.AddComponent<MoreHealthSkill>());
                    break;
                case 2:
                    skillList.Add(transform.AddComponent<IncreaseGoldIncome>());
                    break;
                case 3:
                    skillList.Add(transform.AddComponent<IncreaseExpDropped>());
                    break;
                case 7:
                    skillList.Add(transform.AddComponent<IncreaseLuck>());
                    break;
                case 8:
                    skillList.Add(transform.AddComponent<IncreaseAnimaMod>());
                    break;
                case 9:
                    skillList.Add(transform.AddComponent<TrapSkill>());
                    break;

                default:
                    skillList.Add(transform.AddComponent<MoreHealthSkill>());
                    break;
            }
            var upgraded = 0;

            if (LoadedUpgradedCounts.Count > i)
            {
                upgraded = LoadedUpgradedCounts[i];
            }
            skillList[i].SetSkill(i, this, UI.GetChild(i + 2).GetComponent<Button>(),upgraded);
        }
    }

    /// <summary>
    /// Only a PaladinManager is looked for and destroyed before a class is built.
    /// </summary>
    private void RemoveOldManagers() {
        if (GetComponent<PaladinManager>()!=null) {
            Destroy(GetComponent<PaladinManager>());
        }
    }

    private void Update()
    {
        // Nothing reacts to keys unless the player is standing in the trigger.
        if (!canOpen) return;
        if (isActive)
        {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                ChangeSkills(false);
            }
        }

        else
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                // canOpen is always true at this point, so this opens the panel.
                ChangeSkills(canOpen);
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D col) {
        // Only a collider tagged "Player" toggles access and the open prompt.
        if (col.tag == "Player")
        {
            canOpen = true;
            PressXtoOpen.gameObject.SetActive(canOpen);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player")
        {
            canOpen = false;
            PressXtoOpen.gameObject.SetActive(canOpen);
        }
    }

    public void ChangeSkills(bool active) {
        // The first opening shows the skill-tree intro and enables the abilities bar. openedOnce
        // is saved, so the intro does not repeat after a load.
        if (active && !openedOnce) {
            AnimationUi.Instance.InitUi("SKILL TREE", "YOU CAN CHOOSE YOUR PLAYSTYLE: SKILL ABILITIES WITH LEFT CLICK, UPGRADE THEM AND GET STRONGER YOU CAN EARN SKILLPOINTS BY LEVELING UP OR KILLING BOSSES!", SlotsAssets.Instance.abilitiesUnlockedUiSprite);
            AbilitiesUi.gameObject.SetActive(true);
            openedOnce = true;
        }

        // On closing, any error message and the tooltip are cleared so they do not stay on screen
        // with the panel hidden.
        if (!active) {
            StopAllError();
            OnToolTipExit();
        }
        
        isActive = active;
        PressXtoOpen.gameObject.SetActive(!active);
        UI.gameObject.SetActive(active);
        // Player controls are locked while the panel is open and released when it closes.
        GameManager.instance.Player.GetComponent<PlayerMovement>().lockAll(active);
    }

    public void LoadData(DataToLoadSave data)
    {
        openedOnce = data.openedOnce;
        // Takes a copy before the save's list is cleared. Keeping a reference instead would leave
        // LoadedUpgradedCounts empty.
        LoadedUpgradedCounts = new List<int>(data.UpgradedCountList);
        data.UpgradedCountList.Clear();

        if (openedOnce)
        {
            AbilitiesUi.gameObject.SetActive(true);
        }
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // The counts are rewritten in skillList order, so index i matches the Id that Start uses
        // to read them back.
        data.UpgradedCountList.Clear();
        data.openedOnce = openedOnce;
        foreach (var skill in skillList)
        {
            data.UpgradedCountList.Add(skill.getUpgradedCount());
        }
    }

    public void ResetThis()
    {
        CheckAll();
    }

    public void StandartStats()
    {
        
    }
}
