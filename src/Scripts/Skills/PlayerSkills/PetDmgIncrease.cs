/// <summary>
/// Passive skill with 3 upgrades, each adding 50 to pet damage through PlayerStats.
/// </summary>
public class PetDmgIncrease : Skill
{
    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 3;
    }

    protected override int getMaxUpgrades()
    {
        return 3;
    }

    public override string getToolTip()
    {

        if (whichUpgrade == 0)
            return "Increases PetDamag.";

        if (isSkilled()) return "Increases PetDamag." + "\n" + "PetDamage: + " + (getUpgradedCount() * 50) + "\nFully Upgraded!";


        // At level 1 the last line reads "PetDamage: + 50 > +100".
        return "Increases PetDamag." +
          "\n" + "PetDamage: + " + (getUpgradedCount() * 50) +
        "\n" + "On Upgrade:" +
        "\n" + "PetDamage: + " + (getUpgradedCount() * 50) + " > " + "+" + ((getUpgradedCount() + 1) * 50);
    }

    /// <summary>
    /// The tooltip multiplies by the same 50, so both values must change together.
    /// </summary>
    protected override void OnUpgrade()
    {
        Playerstats.ChangePetDamage(50);
    }
}
