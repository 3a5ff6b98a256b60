/*
 * Runs one timed player buff as a component on a buff icon. SetBuff caches the player's
 * PlayerStats, starts a one-second countdown coroutine and then sets BuffType, and that setter
 * applies the stat change for the type. Each tick lowers the remaining seconds unless the game is
 * paused through the options-mode events, refreshes the tooltip text, and raises the static
 * expired event once the count drops below zero. The listener destroys the object, and OnDestroy
 * then calls BeforeDestroy, which undoes the shield, damage or can't-die change recorded in the
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Buff : MonoBehaviour, IResetable,IPausable
{
    bool isShieldBuff;
    bool isDamageBuff;
    bool isCantDieBuff;
    BuffInformation ThisBuffInfo;
    /// <summary>
    /// Static, so one subscriber list is shared by every Buff; subscribers receive the Buff whose
    /// count ran out.
    /// </summary>
    public static event onBuffExpire expired;
    public delegate void onBuffExpire(Buff expiredBuff);
    bool alreadyDestroyed = false;
    private ToolTipInformation _toolTipInformation;
    private PlayerStats stats;
    int DmgGiven;
    bool MouseHoveringThis;
    /// <summary>
    /// Shield granted at init, kept so that BeforeDestroy takes back the same amount even if max
    /// health has changed since.
    /// </summary>
    int shieldFromThisBuff;

    private void OnEnable()
    {
        InOptionsModeManager.paused += OnPause;
        InOptionsModeManager.continued += OnContinue;
        // Cleared on enable so that a re-enabled object runs its undo again when destroyed.
        alreadyDestroyed = false;
    }

    BuffType _buffType;
    internal BuffType BuffType
    {
        get
        {
            return _buffType;
        }
        // Assigning the type is what applies the effect, so each assignment applies it again;
        // SetBuff assigns it once.
        set
        {
            _buffType = value;
            switch (_buffType)
            {
                case BuffType.Damage:
                    InitDamageBuff();
                    break;
                case BuffType.Shield:
                    InitShieldBuff();
                    break;
                case BuffType.Heal:
                    InitHealBuff();
                    break;
                case BuffType.Immortal:
                    InitCantDieBuff();
                    break;
                //put in more buffs if you want
            }
        }
    }
    string BuffDesc;
    Transform toolTip;
    private bool onPause;

    /// <summary>
    /// The body text is refreshed on every tick, but the tooltip is only built while the mouse is
    /// over the icon; the returned handle is kept so that StopToolTip and BeforeDestroy can close
    /// it.
    /// </summary>
    private void SetToolTip()
    {
        _toolTipInformation.changeBody($"Remaining: {ThisBuffInfo.howLong}s\n" + BuffDesc);

        if (MouseHoveringThis)
        {
            toolTip = ToolTipManager
            .Instance.initToolTip(_toolTipInformation);
        }
    }

    public void SetBuff(BuffInformation buffInfo)
    {
        if (stats == null)
        {
            stats = GameManager.instance.Player.GetComponent<PlayerStats>();
        }
        ThisBuffInfo = buffInfo;
        // The coroutine runs at once up to its first one-second wait, so the BuffType setter below
        // still runs before any tick touches ThisBuffInfo or the tooltip.
        StartCoroutine(BuffTimer());
        BuffType = buffInfo.getType();
    }

    private IEnumerator BuffTimer()
    {
        yield return new WaitForSeconds(1);
        if(!onPause){
            ThisBuffInfo.howLong--;
        }
        SetToolTip();
        // Fires on the tick that takes the count below zero: a duration of 3 goes 2, 1, 0, -1, so
        // expiry comes after four unpaused seconds.
        if (ThisBuffInfo.howLong < 0)
        {
            StopToolTip();
            expired?.Invoke(this);
        }
        else
        {
            StartCoroutine(BuffTimer());
        }
    }

    private void InitShieldBuff()
    {
        isShieldBuff = true;
        shieldFromThisBuff = stats.getMaxHealth();
        ColorAssets assets = ColorAssets.Instance;
        stats.ChangeShield(0, stats.getMaxHealth());
        TextFeedback.Instance.InitFeedback(stats.getMaxHealth(), "Shield"
        , GameManager.instance.Player.gameObject, true, false, assets.GetSetShieldColor);
        _toolTipInformation = new ToolTipInformation("ShieldBuff", new List<string>(),
        "", -1);
        BuffDesc = $"+ {stats.getMaxHealth()} Shield";
    }

    private void InitDamageBuff()
    {
        isDamageBuff = true;
        // The bonus equals the player's current damage, so the buff doubles it: 10 damage gets +10
        // for 20, and removal subtracts the same 10.
        DmgGiven =
        GameManager.instance.Player.GetComponent<PlayerStats>().getDmg();
        stats.ChangeDmg(DmgGiven);
        _toolTipInformation = new ToolTipInformation("Damagebuff", new List<string>(),
        "", -1);
        BuffDesc = $"+ {DmgGiven} Damage";
    }

    private void InitHealBuff()
    {
        _toolTipInformation = new ToolTipInformation("Healbuff", new List<string>(),
        "", -1);
        BuffDesc = $"+ {stats.getMaxHealth()/2}" + "health every 3 seconds";
        StartCoroutine(HealAction());
    }

    /// <summary>
    /// Heals half of max health every 3 seconds and reschedules itself with no end condition. It
    /// stops only when the component is destroyed, which ends its coroutines.
    /// </summary>
    private IEnumerator HealAction()
    {
        yield return new WaitForSeconds(3);
        if(!onPause){
            stats.PlayerHeal(stats.getMaxHealth() / 2);
        }
        StartCoroutine(HealAction());
    }

    private void InitCantDieBuff()
    {
        isCantDieBuff = true;
        _toolTipInformation = new ToolTipInformation("Lifesaverbuff", new List<string>(),
        "", -1);
        BuffDesc = "You can not die!";
        stats.CanDie(false);
    }

    private void OnDestroy()
    {
        InOptionsModeManager.paused -= OnPause;
        InOptionsModeManager.continued -= OnContinue;
        //this is needed when the entire Object gets destroyed because then OnDestroy gets called 2 times
        if (alreadyDestroyed) return; //therefore we use alreadyDestroyed as a fail safe to only get to
        BeforeDestroy();              //this function with the first call of onDestroy
    }

    /// <summary>
    /// Undoes only the effects whose flag was set during init. The heal buff sets no flag, and its
    /// coroutine ends with the component.
    /// </summary>
    private void BeforeDestroy()
    {
        alreadyDestroyed = true;
        if (isCantDieBuff)
        {
            stats.CanDie(true);
        }

        if (isShieldBuff)
        {
            stats.ChangeShield(0, -shieldFromThisBuff);
        }
        if (isDamageBuff)
        {
            stats.ChangeDmg(-DmgGiven);
        }
        if (toolTip == null) return;
        ToolTipManager.Instance.stopToolTip(toolTip);
    }

    void OnMouseEnter()
    {
        MouseHoveringThis = true;
        SetToolTip();
    }
    void OnMouseExit()
    {
        StopToolTip();
    }

    public void StopToolTip()
    {
        MouseHoveringThis = false;
        if (toolTip == null) return;
        ToolTipManager.Instance.stopToolTip(toolTip);
    }

    /// <summary>
    /// BeforeDestroy sets alreadyDestroyed first, so the OnDestroy that Destroy(gameObject)
    /// triggers skips the undo instead of running it again.
    /// </summary>
    public void ResetThis()
    {
        BeforeDestroy();
        if (isDamageBuff)
        {
            stats.ChangeDmg(DmgGiven);
        }
        if (isShieldBuff)
        {
            stats.ChangeShield(0, -1);
        }
        Destroy(gameObject);
    }

    public void StandartStats()
    {

    }

    /// <summary>
    /// Pausing only freezes the countdown and the healing; the coroutines keep waiting and resume
    /// their effect once OnContinue clears the flag.
    /// </summary>
    public void OnPause()
    {
        onPause = true;
    }

    public void OnContinue()
    {
        onPause = false;
    }
}
