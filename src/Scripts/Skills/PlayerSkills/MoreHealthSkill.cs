/// <summary>
/// Passive skill with up to 50 upgrades, each raising the player's max health by 50, for 2500 in
/// total at the cap.
/// </summary>
public class MoreHealthSkill : Skill
{
    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 50;
    }

    protected override int getMaxUpgrades()
    {
        return 50;
    }

    public override string getToolTip()
    {

        if (whichUpgrade == 0)
            return "Increases Max Health.";

        if (isSkilled()) return "Increases Max Health." + "\n" + "Health: + " + (getUpgradedCount() * HealthIncrease) + "\nFully Upgraded!";


        // At 3 upgrades the last line reads "Health: + 150 > +200".
        return "Increases Max Health." +
          "\n" + "Health: + " + (getUpgradedCount() * HealthIncrease) +
        "\n" + "On Upgrade:" +
        "\n" + "Health: + " + (getUpgradedCount() * HealthIncrease) + " > " + "+" + ((getUpgradedCount() + 1) * HealthIncrease);
    }

    #region Private

    private int HealthIncrease = 50;

    /// <summary>
    /// Runs only on paid upgrades; loading a saved count through SetSkill calls ActivateThis, not
    /// this.
    /// </summary>
    protected override void OnUpgrade()
    {
        Playerstats.IncreaseMaxHealth(HealthIncrease);
    }

    #endregion
}
