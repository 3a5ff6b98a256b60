/*
 * Adds an active skill, bound to Q, that drops a damaging area at the mouse cursor. ArrowRainSkill
 * derives the cooldown from the upgrade level and spawns the prefab when the ability slot is off
 * cooldown. The ArrowRain component on the spawned object tracks enemies inside its trigger. It
 * damages all of them about once per second and removes itself after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.VisualScripting;
using UnityEngine;

public class ArrowRainSkill : Skill
{
    private int RainCooldown = 20;
    private UiAbility setAbility;

    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        MaxUpgrades = 10;
        // One second off the cooldown per upgrade: level 1 gives 20, and level 10 (the maximum)
        // gives 11.
        RainCooldown = 21 - whichUpgrade;
        setAbility = skillsManager.UiAbilities[1];
        setAbility.SetAbility(RainCooldown, SlotsAssets.Instance.abilitiesIconsSprite[2], Id , KeyCode.Q, fromLoad);
    }

    protected override int getMaxUpgrades()
    {
        return 10;
    }

    public override string getToolTip()
    {
        return whichUpgrade == 0
            ? "Spawns a devastating Arrow Rain."
            : isSkilled()
                ? "Spawns a devastating Arrow Rain.\nCd: " + RainCooldown + "\nDmg: " +
                  (Playerstats.getDmg() + whichUpgrade) + "\nActive Time: 4\nFully Upgraded!"
                : "Spawns a devastating Arrow Rain.\nCd: " + RainCooldown + "\nDmg: " +
                  (Playerstats.getDmg() + whichUpgrade) + "\nActive Time: " + 4 + "\nOn Upgrade: " + "\nCd:" +
                  RainCooldown + " > " + (RainCooldown - 1) + "\nDmg: " + (Playerstats.getDmg() +
                  whichUpgrade) + " > " + (Playerstats.getDmg() + whichUpgrade + 1);
    }
    
    protected override void OnUpgrade()
    {
        RainCooldown = 21 - whichUpgrade;
        setAbility.UpgradeAbility(RainCooldown);
    }

    private void Update()
    {
        if (!isActive) return;
        if(!setAbility.getOnCooldown() && Input.GetKeyDown(KeyCode.Q))
        {
            SpawnArrowRain();
            setAbility.SetOnCooldown();
        }

    }

    private void SpawnArrowRain()
    {
        var rain = Instantiate(skillsManager.ArrowRainPf, skillsManager.SkillsProjectilePf);
        // ScreenToWorldPoint keeps the camera's depth, so z is forced to 0 to put the rain on the
        // gameplay plane.
        rain.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        rain.position = new Vector3(rain.position.x, rain.position.y, 0);
        rain.name = "*RainAbility";
        // Damage is the value from getDmg(false) plus one per upgrade level.
        rain.AddComponent<ArrowRain>().SetRain(Playerstats.getDmg(false) + whichUpgrade);
        

    }
}

class ArrowRain : MonoBehaviour {
    float lastTic;
    /// <summary>
    /// Minimum gap in seconds between damage ticks.
    /// </summary>
    private float ticCd = 1f;
    Collider2D thisCol;
    private List<Transform> toDamage = new List<Transform>();
    private int dmg;

    private void Awake() {
        thisCol = gameObject.GetComponent<Collider2D>();
    }

    public void SetRain(int dmg)
    {
        this.dmg = dmg;
        StartCoroutine(delay());
    }

    /// <summary>
    /// Non-player IDamageables are added when they enter and removed when they leave, so each tick
    /// hits only what is currently inside.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.GetComponent<IDamageable>() != null)
        {
            if (col.gameObject.GetComponent<IDamageable>().isPlayer())
            {
                return;
            }
            toDamage.Add(col.transform);
        }
    }


    private void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.GetComponent<IDamageable>() != null)
        {
            if (other.gameObject.GetComponent<IDamageable>().isPlayer())
            {
                return;
            }
            toDamage.Remove(other.transform);
        }
    }

    IEnumerator delay()
    {
        // The rain's lifetime is three seconds from SetRain, whatever the tick count.
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }

    void TriggerShake() {
        // Moves the collider offset by 0.01 on both axes and straight back within the same call,
        // leaving the offset unchanged.
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    private void Update()
    {
        // lastTic starts at 0, so the first tick fires on the first frame after Time.time passes 1
        // second. After that, ticks come roughly every ticCd seconds.
        if ((Time.time - lastTic) > ticCd)
        {
            TriggerShake();
            foreach (var t in toDamage.ToList().Where(t => t != null)) {
                t.GetComponent<IDamageable>().takeDamage(dmg, (int) HitIcons.SKILL);
            }
            
            lastTic = Time.time;
        }
    }
}
