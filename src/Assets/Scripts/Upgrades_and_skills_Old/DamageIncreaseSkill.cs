/*
 * A skill that adds 10 damage per upgrade, up to 6 upgrades, and builds its tooltip from the
 * upgrade count.
 */
using UnityEngine;

public class DamageIncreaseSkill : Skill
{

     protected override void ActivateThis(bool fromLoad)
     {
          base.ActivateThis(fromLoad);
          MaxUpgrades = 6;
     }

     protected override int getMaxUpgrades()
     {
          return 6;
     }

     /// <summary>
     /// With 2 upgrades the text shows + 20 and, unless isSkilled() is true, + 20 &gt; +30;
     /// whichUpgrade 0 gives only the short line.
     /// </summary>
     public override string getToolTip()
     {
          if (whichUpgrade == 0)
          {
               return "Increases Damage.";
          }
          
          if (isSkilled())
          {
               return $"Increases Damage.\n" +
                      $"Damage: + {getUpgradedCount() * 10}\n" +
                      $"Fully Upgraded!";
          }
          return $"Increases Damage.\n" +
                 $"Damage: + {getUpgradedCount() * 10}\n" +
                 $"On Upgrade:\n" +
                 $"Damage: + {getUpgradedCount() * 10} > +{(getUpgradedCount() + 1) * 10}";
        
     }

     protected override void OnUpgrade()
     {
          Playerstats.ChangeDmg(10);
     }
}
