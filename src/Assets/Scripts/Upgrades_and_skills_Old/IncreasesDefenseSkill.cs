/*
 * A skill that adds 24 defense per upgrade, up to 4 upgrades, and builds its tooltip from the
 * upgrade count.
 */
using UnityEngine;

public class IncreasesDefenseSkill : Skill
{
    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 4;
    }

    protected override int getMaxUpgrades()
    {
        return 4;
    }

    /// <summary>
    /// With 2 upgrades the text reads + 48, and + 48 &gt; +72 unless isSkilled() is true;
    /// whichUpgrade 0 shows one line.
    /// </summary>
    public override string getToolTip()
    {
        if (whichUpgrade == 0)
        {
            return "Increases Defense.";
        }
          
        if (isSkilled())
        {
            return $"Increases Defense.\n" +
                   $"Defense: + {getUpgradedCount() * 24}\n" +
                   $"Fully Upgraded!";
        }
        return $"Increases Defense.\n" +
               $"Defense: + {getUpgradedCount() * 24}\n" +
               $"On Upgrade:\n" +
               $"Defense: + {getUpgradedCount() * 24} > +{(getUpgradedCount() + 1) * 24}";
        
    }

    protected override void OnUpgrade()
    {
        Playerstats.ChangeDefense(24);  
    }
}
