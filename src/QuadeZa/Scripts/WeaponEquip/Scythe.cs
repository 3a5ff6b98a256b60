/*
 * Three-window sweep. Each ScytheAttack plays the sword sound and runs ScytheAnim, which opens the
 * trigger collider three times across 0.7 seconds. WeaponAbility's event sets isEnhanced, so hits
 * during the next sweep also heal the player by getDmg and apply a debuff. That flag clears when
 * the sweep's coroutine ends. LeftControl repeats sweeps on cooldown index 8 (base 3.4), and
 * DoubleShot starts a sweep without resetting the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scythe : MonoBehaviour, IWeapon
{
    public float lastAttack;
    public Transform Visual;
    public Transform Visual1;
    WeaponParent audioS;
    bool CanDealDmg = false;
    Animator anim;
    private bool isDoubleShot;
    private Collider2D thisCol;

    private bool isEnhanced = false;
    /// <summary>
    /// Every non-player damageable entered takes damage and knockback. When enhanced, the heal and
    /// debuff are applied first, once per enemy touched.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.GetComponent<IDamageable>() != null)
        {
            var hittedObj = col.gameObject.GetComponent<IDamageable>();
            if (!hittedObj.isPlayer())
            {
                if (isEnhanced)
                {
                    GameManager.instance.Player.GetComponent<PlayerStats>()
                        .TryHeal(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg());
                    if (col.transform.GetComponent<IDebuffable>()!=null)
                    {
                        col.transform.GetComponent<IDebuffable>()
                            .SetDebuff(DebuffsManager.GlobalDebuffTimer, 0, 1);
                    }
                }
                // isDoubleShot is the field set by the running ScytheAnim, so overlapping sweeps
                // overwrite it.
                hittedObj.takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(isDoubleShot), 8,
                    GameManager.instance.Player.GetComponent<PlayerStats>());
                hittedObj.takeKnockBack(transform.position, 1);
                
            }
        }
    }

    /// <summary>
    /// Both arguments are ignored, so any ability use arms the next sweep.
    /// </summary>
    private void SetEnhanced(float time, int t)
    {
        isEnhanced = true;
    }
    void Awake()
    {
        thisCol = gameObject.GetComponent<Collider2D>();
        thisCol.enabled = false;
        audioS = GetComponentInParent<WeaponParent>();
        // The Animator sits on this object, unlike Dagger and Nunchuck, which use the parent's.
        anim = transform.GetComponent<Animator>();
        PlayerStats.DoubleShot += ScytheAttack;
        WeaponAbility.usedWeaponAbility += SetEnhanced;
        // Children 0 and 1 are indicators shown only while LeftShift is held.
        Visual = transform.GetChild(0);
        Visual1 = transform.GetChild(1);
        Visual.gameObject.SetActive(false);
        Visual1.gameObject.SetActive(false);
    }

    public void ChangeLastAttack(float LastAttack)
    {
        lastAttack = LastAttack;
    }
    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            Visual.gameObject.SetActive(true);
            Visual1.gameObject.SetActive(true);
        }
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            Visual.gameObject.SetActive(false);
            Visual1.gameObject.SetActive(false);
        }
        if (Input.GetKey(KeyCode.LeftControl) && GameManager.instance.UiInventory.inventory.opened == false
                                              && Time.time - lastAttack >  AttackSpeedCalculator.instance.GetAttackSpeed(8)
                                              &&GameManager.instance.getShootLock())
        {
            ScytheAttack(false);
            lastAttack = Time.time;
        }
    }
    void ScytheAttack(bool isDoubleShot)
    {
        audioS.PlayOneShot(AudioManager.Instance.PlayerSwordSound);
        StartCoroutine(ScytheAnim(isDoubleShot));
    }

    IEnumerator ScytheAnim(bool isDoubleShot)
    {
        this.isDoubleShot = isDoubleShot;
        thisCol.enabled = true;
        TriggerShake();
        anim.SetTrigger("Attack");
        // The windows last 0.3, 0.3 and 0.1 seconds. Between windows the collider is switched off
        // and on and TriggerShake is called, so each window begins with a fresh enable.
        yield return new WaitForSeconds(.3f);
        thisCol.enabled = false;
        thisCol.enabled = true;
        TriggerShake();
        yield return new WaitForSeconds(.3f);
        thisCol.enabled = false;
        thisCol.enabled = true;
        TriggerShake();
        yield return new WaitForSeconds(.1f);
        thisCol.enabled = false;
        // Enhancement ends after one sweep, even if no enemy was hit.
        isEnhanced = false;
    }
    /// <summary>
    /// Nudges the offset by 0.01 on both axes and back within the same frame.
    /// </summary>
    void TriggerShake()
    {
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    private void OnDestroy()
    {
        PlayerStats.DoubleShot -= ScytheAttack;
        WeaponAbility.usedWeaponAbility -= SetEnhanced;
    }

    public float GetLastAttack()
    {
        return lastAttack;
    }
    public void DestroyThisComponent()
    {
        Destroy(this);
    }
}
