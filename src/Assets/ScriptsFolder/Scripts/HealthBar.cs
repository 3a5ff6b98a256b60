/*
 * Keeps the player's health in a UI slider and works out the health lost from damage, shield and
 * defense. It counts nested invincibility periods, plays the death sequence at zero health, and
 * shows heal and damage numbers through TextFeedback. The death sequence sets a flag that blocks
 * further damage until retry brings the player back with one health point.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;


public class HealthBar : MonoBehaviour
{
    private AudioSource aSource;

    [SerializeField] PlayerStats playerStats;


    public Slider slider;

    bool canDie;
    [SerializeField] Slider shieldSlider;
    public delegate void DeathAction(int whichDeath);
    public static event DeathAction OnDeath;

    /// <summary>
    /// Counts active invincibility periods; damage is only allowed again when every period has
    /// ended.
    /// </summary>
    int DmgLock = 0;
    bool canGetDmg = true;
    bool inDeathAnimation;
    public void LockPlayerGetDmg(float time)
    {
        StartCoroutine(LockPlayerForAmountOfTime(time));
    }

    /// <summary>
    /// Overlapping periods stack: two 2-second locks started together raise the count to 2, and the
    /// first to end only lowers it to 1, so the player stays protected.
    /// </summary>
    IEnumerator LockPlayerForAmountOfTime(float time)
    {
        LockPlayerGetDmg(true);
        TextFeedback.Instance.InitFeedback(0, "Invincible (" + time.ToString("0.0") + "s)", GameManager.instance.Player.gameObject, false, false, Color.yellow);
        yield return new WaitForSeconds(time);
        LockPlayerGetDmg(false);

    }

    private void LockPlayerGetDmg(bool dmgIsLocked)
    {
        if (dmgIsLocked)
        {
            DmgLock++;
        }
        else
        {
            DmgLock--;
        }
        if (DmgLock > 0)
        {
            canGetDmg = false;
        }
        else
            canGetDmg = true;
    }

    public void HealFullLife()
    {
        slider.value = slider.maxValue;
    }

    public void increaseCurrentHealth(int increaseValue)
    {
        Debug.Log(increaseValue);
        // Does nothing when health is already within 0.01 of the maximum, and ignores amounts of
        // zero or less.
        if (Math.Abs(slider.value - slider.maxValue) < 0.01f) { return; }
        if (increaseValue > 0)
        {
            slider.value += increaseValue;

        }
    }
    public void IncreaseHealth(int HealthIncrease)
    {
        slider.maxValue += HealthIncrease;
    }
    public void SetCurrentHealth(int currentHealth)
    {
        if (currentHealth > slider.maxValue)
        {
            slider.value = slider.maxValue;
        }
        slider.value = currentHealth;
    }

    public int getMaxHealth()
    {
        return (int)slider.maxValue;
    }
    public int getCurrentHealth()
    {
        return (int)slider.value;
    }

    private void Awake()
    {
        this.canDie = true;
        this.slider = GetComponent<Slider>();
        aSource = transform.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Sets the maximum and refills health to it only when isMaxHealth is true.
    /// </summary>
    public void SetMaxHealth(float health, bool isMaxHealth)
    {
        this.slider.maxValue = health;
        if (isMaxHealth)
        {
            this.slider.value = health;
        }
    }

    public void updateShieldSlider(int shield)
    {
        // The shield bar uses the health maximum, so shield and health appear on the same scale.
        this.shieldSlider.maxValue = slider.maxValue;
        this.shieldSlider.value = shield;
    }

    /// <summary>
    /// Shield absorbs damage first, then defense. Any hit that gets past invincibility and the
    /// death flag costs at least one health point. Returns the shield's share of the hit, or 0 when
    /// no damage was taken.
    /// </summary>
    public int TakeDamage(int dmg, int Defense, int Shield)
    {
        if (inDeathAnimation) { return 0; }
        if(!canGetDmg)
        {
            return 0;
        }
        ColorAssets color = ColorAssets.Instance;

        string appTxt = "Health";
        aSource.PlayOneShot(AudioManager.Instance.PlayerGetDamageSound, 6.0f);
        int actDmg = 0;
        // checking shield values
        if (dmg - Shield < 0)
        {
            TextFeedback.Instance.InitFeedback(0, "- 1 "+ appTxt + " (Shielded: " + dmg + ")", GameManager.instance.Player.gameObject, false, false, color.PlayerDamageColor);
            slider.value -= 1;
            CheckIfDead();
            return dmg;
        }

        actDmg = dmg - Shield;
        // Defense larger than what passes the shield: dmg 10, Shield 3, Defense 9 leaves 7 against
        // 9, so one health point is lost.
        if (actDmg - Defense < 0)
        {
            if (Shield > 0)
            {
                appTxt += " (Shielded: " + Shield + " Blocked: " + actDmg + ")";
            }
            else
            {
                appTxt += " (Blocked: " + actDmg + ")";
            }
            TextFeedback.Instance.InitFeedback(0, "- 1 " + appTxt, GameManager.instance.Player.gameObject, false, false, color.PlayerDamageColor);
            slider.value -= 1;
            CheckIfDead();
            return Shield;
        }
        var total = actDmg - Defense;
        // Exact cancellation gives 0, which is raised to 1: dmg 10, Shield 3, Defense 7.
        if(total <= 0  )
        {
            total = 1;
        }
        slider.value -= (total);
        if (total > 0)
        {
            if (Shield > 0)
            {
                appTxt += " (Shielded: " + Shield + ")";
            }
            if (Defense > 0)
            {
                appTxt += " (Blocked: " + Defense + ")";
            }
            if (Defense > 0 && Shield > 0)
            {
                appTxt = "Health (Shielded: " + Shield + " Blocked: " + Defense + ")";
            }
            TextFeedback.Instance.InitFeedback(total, appTxt, GameManager.instance.Player.gameObject, false, false, color.PlayerDamageColor);
        }
        else
        {
            TextFeedback.Instance.InitFeedback(0, "Enemy Tickled you!", GameManager.instance.Player.gameObject, false, false, color.PlayerDamageColor);
        }
        CheckIfDead();
        return Shield;

    }

    /// <summary>
    /// The death flag set here makes TakeDamage ignore hits until retry clears it; OnDeath receives
    /// GameManager's whichDeath value.
    /// </summary>
    private void CheckIfDead()
    {
        if (slider.value <= 0 && canDie)
        {

            aSource.PlayOneShot(AudioManager.Instance.PlayerDeathSound);

            var gm = GameManager.instance;
            gm.destroyAllProjectiles();
            inDeathAnimation = true;
            AnimationUi.Instance.InitDeathScreen();
            GameManager.instance.Player.GetChild(0).GetComponent<SpriteRenderer>().sprite = EntitiesAssets.instance.PlayerDeadSprite;
            OnDeath?.Invoke(gm.whichDeath);
        }
    }

    /// <summary>
    /// Restores the living sprite and sets health to one point, then lets PlayerStats apply its
    /// after-death changes.
    /// </summary>
    public void retry()
    {
        GameManager.instance.Player.GetChild(0).GetComponent<SpriteRenderer>().sprite = EntitiesAssets.instance.PlayerNotDeadSprite;
        AnimationUi.Instance.stopDeathScreen();
        slider.value = 1;
        playerStats.PlayerStatsAfterDeath();
        inDeathAnimation = false;
    }
    /// <summary>
    /// Revives the player before saving, so the saved state is not a dead player.
    /// </summary>
    public void SaveAndQuit()
    {
        retry();
        SaveLoadManager.Instance.SaveGame();
        Application.Quit();
    }

    public void CanDie(bool canDie)
    {
        this.canDie = canDie;
    }




    public void LifeSteal(int heal)
    {
        ColorAssets color = ColorAssets.Instance;

       if(heal + slider.value > slider.maxValue)
       {
            string stringToPrint = "";
            // rest is found before clamping, so it is zero or negative and its absolute value is
            // the health actually restored: at 95 of 100 with heal 10, rest is -5 and "+5" is
            // shown.
            var rest = (int) slider.value - (int) slider.maxValue;
            slider.value = slider.maxValue;
            if(rest == 0)
            {
                return;
            }
            stringToPrint =  "Health";
            TextFeedback.Instance.InitFeedback(Math.Abs(rest), stringToPrint, GameManager.instance.Player.gameObject, true , false, color.HealColor);

            return;
       }
        slider.value += heal;
        TextFeedback.Instance.InitFeedback(heal, "Health", GameManager.instance.Player.gameObject, true, false, color.HealColor);
    }

    public void Heal(int heal)
    {
        ColorAssets color = ColorAssets.Instance;

       if(heal + slider.value > slider.maxValue)
       {
            string stringToPrint = "";
            var rest = (int) slider.value - (int) slider.maxValue;
            slider.value = slider.maxValue;
            // Unlike LifeSteal, healing at full health still shows a "+0 Health" message.
            if(rest == 0)
            {
                stringToPrint = "+0 Health";
            }
            else
            {
                stringToPrint = "Health";
            }
            TextFeedback.Instance.InitFeedback(Math.Abs(rest), stringToPrint, GameManager.instance.Player.gameObject, true , false, color.HealColor);
            return;
       }
        slider.value += heal;
        TextFeedback.Instance.InitFeedback(heal, "Health", GameManager.instance.Player.gameObject, true, false, color.HealColor);
    }

    


    
}
