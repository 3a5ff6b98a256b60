/*
 * Space-key skill in ability slot 0 that places a shield holy stone at the navmesh point nearest
 * the mouse. The stone spawns the shield prefab as its child and swaps to the shield sprite.
 */
using UnityEngine;

public class ShieldHolyStone : Skill
{
    private int Cooldown = 5;

    private UiAbility setAbility;

    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 4;
        // Cooldown equals 6 minus the upgrade count: 5 at level 1, down to 2 at level 4.
        Cooldown = 6 - whichUpgrade;
        setAbility = skillsManager.UiAbilities[0];
        setAbility.SetAbility(Cooldown, SlotsAssets.Instance.abilitiesIconsSprite[1], Id, KeyCode.Space, fromLoad);
    }

    protected override void OnUpgrade()
    {
        Cooldown = 6 - whichUpgrade;
        setAbility.UpgradeAbility(Cooldown);
    }

    protected override int getMaxUpgrades()
    {
        return 4;
    }

    public override string getToolTip()
    {
        if (whichUpgrade == 0)
            return "Dashes (its pretty cool).";

        if (isSkilled()) return "Dashes (its pretty cool)." + "\n" + "Cooldown: " + Cooldown + "\nFully Upgraded!";

        return "Dashes (its pretty cool)." +
          "\n" + "Cooldown: " + Cooldown +
        "\n" + "On Upgrade: " + "\n" + "Cd: " + Cooldown + " >" + (Cooldown - 1);
    }

    private void Update()
    {
        if (!isActive) return;

        // One press places one stone and starts the slot's cooldown.
        if (!setAbility.getOnCooldown() && Input.GetKeyDown(KeyCode.Space))
        {
            SetHolyStone();

            setAbility.SetOnCooldown();
        }
    }

    private void SetHolyStone()
    {
        Transform HolyStonePf = Instantiate(SkillsAssets.Instance.HolyStonePf, SkillsAssets.Instance.SkillsProjectiles);

        HolyStone thisStone = HolyStonePf.GetComponent<HolyStone>();

        // A shield stone does nothing on its ticks. Its shield object is removed when the stone
        // goes idle 5 seconds later.
        thisStone.StartStone(100, HolyStone.StoneType.Shield);

        Vector2 position = GetNavMesh.instance().getNearestNavMesh(Camera.main.ScreenToWorldPoint(Input.mousePosition));

        Transform trans = thisStone.transform;

        trans.position = position;

        trans.name = "*HolyStone";
    }
}
