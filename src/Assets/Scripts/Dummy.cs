/*
 * Implements a training target that accepts damage, debuffs and stuns but only reports them as
 * floating text and a hit sound. Debuffs run as a chain of one-second coroutines, one chain per
 * debuff kind held in the debuffs array. The static onDecay event tells listeners when a chain
 * ends, and knockback and pulling are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dummy : MonoBehaviour, IDamageable, IDebuffable, IStunable
{
    public delegate void OnDebuffDecay(int whichDebuff,Transform Enemy);
    public static event OnDebuffDecay onDecay;
    AudioSource aSource;
    private void Awake()
    {
        aSource = gameObject.GetComponent<AudioSource>();
    }
    public void takeDamage(float dmg, int whichWeapon, IDamageable caller)
    {
        ColorAssets clr = ColorAssets.Instance;
        aSource.PlayOneShot( AudioManager.Instance.DummyHitSound);
        
        // Damage below 1 shows as "<1 Damage"; anything else is truncated, so 3.7 shows as 3.
        if(dmg < 1)
        {
            TextFeedback.Instance.InitFeedback(0, "<1 Damage", gameObject, false, false, clr.NeutralDamage);
            return;
        }
        TextFeedback.Instance.InitFeedback((int)dmg, "Damage", gameObject, false, false, clr.NeutralDamage);
    }
    public void takeKnockBack(Vector3 positionOfKnocker, int howStrong)
    {
    }
    public bool isPlayer()
    {
        return false;
    }

    /// <summary>
    /// One slot per debuff kind, indexed by whichDebuff; a non-null slot means that debuff is still
    /// ticking.
    /// </summary>
    private Coroutine[] debuffs = new Coroutine[DebuffsManager.debuffsCount];
    public void SetDebuff(int time, int dmg, int whichDebuff)
    {
        // Reapplying a debuff stops the running chain so each kind has one timer; the time
        // argument is not used, the global timer is.
        if (debuffs[whichDebuff] != null)
        {
            StopCoroutine(debuffs[whichDebuff]);
        }
        DebuffsManager.instance.InitDebuff(transform, whichDebuff);
        debuffs[whichDebuff] = StartCoroutine(SetDebuffTimer(DebuffsManager.GlobalDebuffTimer, dmg, whichDebuff));
    }
    public IEnumerator stunDur()
    {
        StunEntity();
        yield return new WaitForSeconds(3);
        CleanseEntity();
    }

    /// <summary>
    /// Each call waits 1 s, applies dmg and starts the next call with time - 1; for time 3 it deals
    /// damage at 1, 2 and 3 s, and the call with 0 raises onDecay at once.
    /// </summary>
    public IEnumerator SetDebuffTimer(int time, int dmg, int whichDebuff)
    {
        if (time <= 0)
        {
            onDecay?.Invoke(whichDebuff, transform);
            yield break;
        }
        yield return new WaitForSeconds(1);
        if (dmg > 0)
        {
            takeDamage(dmg, (int)DebuffTypes.PoisonDmg,null);
            
        }
        Coroutine next = StartCoroutine(SetDebuffTimer(time - 1, dmg, whichDebuff));
        // When time is 1 the next call only raises onDecay, so the slot is cleared and
        // HasFlameDebuff turns false after the last tick.
        debuffs[whichDebuff] = time > 1 ? next : null; //the last one only decays
    }
    public bool HasFlameDebuff()
    {
        if(debuffs[(int)DebuffTypes.Flame] != null)
        {
            return true;
        }
        return false;
    }
    public Tuple<bool, Transform> canBePulledByPlayer()
    {
        return new Tuple<bool, Transform>(false, null);
    }
    public void StunEntity()
    {
        TextFeedback.Instance.InitFeedback(0, "Stunned",gameObject,false,false, Color.cyan);
    }
    public void CleanseEntity()
    {
        TextFeedback.Instance.InitFeedback(0, "Cleansed", gameObject, false, false, Color.cyan);
    }
}
