/*
 * Melee whip weapon. Holding Left Shift shows the child visual, and holding the left mouse button
 * with the inventory closed attacks once the attack-speed cooldown has passed and the game's shoot
 * lock allows it. PlayerStats.DoubleShot also triggers attacks and passes the double-shot flag.
 * Each attack plays a sound and enables the trigger collider for 0.4 seconds. During that time any
 * non-player IDamageable it touches takes player damage, doubled if the target has a flame debuff,
 * plus knockback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Whip : MonoBehaviour, IWeapon
{
    WeaponParent audioS;

    public float lastAttack;
    bool CanDealDmg;
    public Transform Visual;
    Animator anim;
    bool canDmg;
    Collider2D thisCol;

    /// <summary>
    /// Set by the attack coroutine, so that OnTriggerEnter2D, which only receives the collider,
    /// knows which kind of attack hit.
    /// </summary>
    bool isDoubleShot;

    void OnTriggerEnter2D(Collider2D col)
    {
        // canDmg limits hits to the attack window, the same window in which thisCol is enabled.
        if (col.transform.GetComponent<IDamageable>() != null && canDmg)
        {
            IDamageable damageableObject = col.gameObject.GetComponent<IDamageable>();
            if (!damageableObject.isPlayer())
            {
                bool IsOnFire = false;
                if (col.gameObject.GetComponent<IDebuffable>() != null)
                {
                    if (col.gameObject.GetComponent<IDebuffable>().HasFlameDebuff())
                    {
                        IsOnFire = true;
                    }
                }
                // Targets with a flame debuff take twice the damage, so 15 becomes 30.
                if (IsOnFire)
                {
                    damageableObject.takeDamage(GameManager.instance.Player
                    .GetComponent<PlayerStats>().getDmg(isDoubleShot) * 2, 6, GameManager.instance.Player.GetComponent<PlayerStats>());
                }
                else
                {
                    damageableObject.takeDamage(GameManager.instance.Player
                    .GetComponent<PlayerStats>().getDmg(isDoubleShot), 6, GameManager.instance.Player.GetComponent<PlayerStats>());
                }
                damageableObject.takeKnockBack(transform.position, 1);
            }
        }
    }
    void Awake()
    {
        audioS = GetComponentInParent<WeaponParent>();
        thisCol = GetComponent<Collider2D>();
        thisCol.enabled = false;
        anim = transform.GetComponent<Animator>();
        // Subscribed here and removed in OnDestroy, so the static event does not keep a destroyed
        // whip.
        PlayerStats.DoubleShot += WhipAttack;
        Visual = transform.GetChild(0);
        Visual.gameObject.SetActive(false);
    }

    public void ChangeLastAttack(float LastAttack)
    {
        lastAttack = LastAttack;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.LeftShift)){
            Visual.gameObject.SetActive(true);
        }
        if(Input.GetKeyUp(KeyCode.LeftShift)){
            Visual.gameObject.SetActive(false);
        }
        if (Input.GetKey(KeyCode.Mouse0) && !GameManager.instance.UiInventory.inventory.opened)
        {
            // The comparison is strictly greater: with attack speed 0.5 and lastAttack at 10.0,
            // the next attack needs Time.time above 10.5. Attacks from DoubleShot skip this check
            // and leave lastAttack unchanged.
            if (Time.time - lastAttack > AttackSpeedCalculator.instance.GetAttackSpeed(6) && GameManager.instance.getShootLock())
            {
                WhipAttack(false);
                lastAttack = Time.time;
            }
        }
    }

    private void WhipAttack(bool isDoubleShot)
    {
        audioS.PlayOneShot(AudioManager.Instance.PlayerSwordSound);
        StartCoroutine(WhipAnimation(isDoubleShot));
    }

    private IEnumerator WhipAnimation(bool isDoubleShot)
    {
        canDmg = true;
        thisCol.enabled = true;
        this.isDoubleShot = isDoubleShot;
        anim.SetTrigger("Attack");
        TriggerShake();
        yield return new WaitForSeconds(.3f);
        // The two waits add up to 0.4 seconds with the collider active.
        yield return new WaitForSeconds(.1f);
        thisCol.enabled = false;
        canDmg = false;
    }
    private void TriggerShake()
    {
        // Moves the offset by 0.01 on both axes and straight back, so the net offset is unchanged.
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    private void OnDestroy()
    {
        PlayerStats.DoubleShot -= WhipAttack;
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
