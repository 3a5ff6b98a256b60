/*
 * Base class for a skill-tree entry that is bound to one button and upgraded a point at a time.
 * SetSkill wires the button's click, its hover helper and its "count/max" label. A click runs
 * UpgradeThis, which checks tree access, the cap and skill points, then raises the count.
 * Subclasses plug in through virtual hooks: ActivateThis runs once, on the first upgrade or at
 * load when a saved count is nonzero. OnUpgrade runs on every paid upgrade, and getMaxUpgrades and
 * getToolTip feed the label and tooltip.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Skill : MonoBehaviour, IResetable
{
    private Button parentButton;

    private TextMeshProUGUI thisButtonText;

    protected Transform Player;
    protected PlayerStats Playerstats;

    protected int whichUpgrade;
    protected bool isActive;

    protected int Id;

    protected SkillsManager skillsManager;
    /// <summary>
    /// Cap read by isSkilled and UpgradeThis. Subclasses overwrite it in ActivateThis, so until
    /// activation it stays 10 whatever getMaxUpgrades returns.
    /// </summary>
    protected int MaxUpgrades = 10;

    #region Measurements

    public bool isSkilled()
    {
        return whichUpgrade == MaxUpgrades;
    }

    #endregion

    #region Skill Set & on Enable/Disable

    /// <summary>
    /// Must run before any click, since it stores the manager and Id that CheckIfCanBeUpgraded and
    /// UpgradeThis use. The button's first child must hold a TextMeshProUGUI label. A saved count
    /// of 3 on a stone skill shows "3/4" and activates it with fromLoad true.
    /// </summary>
    public void SetSkill(int Id, SkillsManager manager, Button thisButton, int whichUpgrade)
    {
        this.whichUpgrade = whichUpgrade;

        parentButton = thisButton;

        parentButton.AddComponent<SkillUtil>().SetHover(manager, this);

        parentButton.onClick.AddListener(UpgradeThis);

        thisButtonText = parentButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

        skillsManager = manager;

        thisButtonText.text = whichUpgrade + "/" + getMaxUpgrades();

        this.Id = Id;

        CheckIfCanBeUpgraded();

        if (whichUpgrade != 0)
        {
            ActivateThis(true);
        }
    }

    #endregion

    private void Awake()
    {
        whichUpgrade = 0;
        Player = GameManager.instance.Player;
        Playerstats = Player.GetComponent<PlayerStats>();
    }

    public int getUpgradedCount()
    {
        return whichUpgrade;
    }

    #region Upgrade & Check

    public void CheckIfCanBeUpgraded()
    {
        if (!skillsManager.canBeUpgraded(Id))
        {
            // Buttons the tree does not allow yet are drawn at 35% opacity, and allowed ones at
            // full opacity.
            parentButton.image.color = new Color(1, 1, 1, 0.35f);
            return;
        }

        parentButton.image.color = new Color(1, 1, 1, 1);
    }

    void UpgradeThis()
    {
        // Check for Skill Tree upgrades
        if (!skillsManager.canBeUpgraded(Id))
        {
            skillsManager.CantBeUpgradedError();
            return;
        }

        // Check for max Upgrades
        if (whichUpgrade == MaxUpgrades)
        {
            skillsManager.AlreadyMaxUpgradedError();
            return;
        }

        // Check for Skill Points
        if (!Playerstats.TrySkillUpgrade(1))
        {
            skillsManager.NotEnoughSkillPoints();
            return;
        }

        // Reached only after one skill point was spent, so the count and the points stay in step.
        whichUpgrade++;

        if (whichUpgrade == 1) // For Attachments and so on, that need to be activated once
            ActivateThis(false);

        thisButtonText.text = whichUpgrade + "/" + getMaxUpgrades();

        // Runs after ActivateThis, so on a first upgrade the subclass's ability slot is already
        // set up when OnUpgrade uses it.
        OnUpgrade();

        skillsManager.ChangeToolTipText(getToolTip());

        skillsManager.CheckAll();
    }

    #endregion

    #region Extends

    protected virtual void OnUpgrade()
    {

    }

    protected virtual int getMaxUpgrades()
    {
        return 10;
    }

    protected virtual void ActivateThis(bool fromLoad)
    {
        isActive = true;
    }

    protected virtual void DeactivateThis()
    {
        isActive = false;
    }

    public virtual string getToolTip()
    {
        return "No toolTip";
    }

    #endregion

    #region IResetable

    /// <summary>
    /// Zeroes the count, refreshes the label and calls DeactivateThis, which clears isActive so
    /// subclass Update loops stop reacting to keys.
    /// </summary>
    public void ResetThis()
    {
        whichUpgrade = 0;

        thisButtonText.text = whichUpgrade + "/" + getMaxUpgrades();

        DeactivateThis();
    }

    public void StandartStats()
    {

    }
    #endregion
}

/// <summary>
/// Added to the skill button by SetSkill. Shows the skill's current tooltip while the pointer is
/// over the button and hides it on exit.
/// </summary>
internal class SkillUtil : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private SkillsManager man;
    private Skill thisSkill;

    public void SetHover(SkillsManager man, Skill thisSkill)
    {
        this.thisSkill = thisSkill;
        this.man = man;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        man.ShowToolTip(thisSkill.getToolTip());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        man.OnToolTipExit();
    }
}
