/*
 * A Skill bound to the first UI ability slot and the Space key. Its cooldown is 6 minus the
 * upgrade level. Each frame it checks that slot's cooldown and, on Space, calls SetHolyStone and
 * restarts the cooldown.
 */
using UnityEngine;


public class ThornStack : Skill
{
    /// <summary>
    /// Overwritten in ActivateThis before it is used.
    /// </summary>
    private int Cooldown = 5;
    UiAbility setAbility;

    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 4;
        // At upgrade 0 the cooldown is 6; at the cap of 4 it is 2.
        Cooldown = 6 - whichUpgrade;
        // Fixed to UiAbilities[0], so sharing that slot with another skill would clash.
        setAbility = skillsManager.UiAbilities[0];
        setAbility.SetAbility(Cooldown, SlotsAssets.Instance.abilitiesIconsSprite[1], Id, KeyCode.Space, fromLoad);

    }

    /// <summary>
    /// UpgradeAbility also restarts the full cooldown at once.
    /// </summary>
    protected override void OnUpgrade()
    {
        Cooldown = 6 - whichUpgrade;
        setAbility.UpgradeAbility(Cooldown);
    }

    protected override int getMaxUpgrades()
    {
        return 4;
    }

    /// <summary>
    /// There are three texts: base level, fully upgraded, and an upgrade preview where the cooldown
    /// drops by 1.
    /// </summary>
    public override string getToolTip()
    {

        if (whichUpgrade == 0)
        {

            return "Dashes (its pretty cool).";
        }
        else if (isSkilled())
        {
            return "Dashes (its pretty cool)." + "\n" +
                   "Cooldown: " + Cooldown.ToString() + "\n" +
                   "Fully Upgraded!";
        }

        return "Dashes (its pretty cool)." + "\n" +
                "Cooldown: " + Cooldown.ToString() + "\n" +
                "On Upgrade: \n" +
                "Cd: " + Cooldown.ToString() + " >" + (Cooldown - 1).ToString();
    }



    void Update()
    {
        if (!isActive)
        {
            return;
        }


        // getOnCooldown also reports true while shooting is locked out or the game is paused,
        // which blocks the key.
        if (!setAbility.getOnCooldown())
        {

            if (Input.GetKeyDown(KeyCode.Space))
            {
                SetHolyStone();
                setAbility.SetOnCooldown();
            }

        }
    }

    private void SetHolyStone()
    {




    }
}
