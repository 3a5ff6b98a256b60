/*
 * Continuous-contact weapon. The trigger keeps a list of non-player damageables in range. While
 * LeftControl is held, the animator's "Attack" bool stays on and every listed target is hit on a
 * fixed tick. Opening the inventory or losing the shoot lock cancels the hold. DoubleShot calls
 * NunchuckAttack directly for one extra hit on everything in range.
 */
using System.Collections.Generic;
using UnityEngine;

public class Nunchuck : MonoBehaviour, IWeapon

{
    List<Transform> toDamageList = new List<Transform>();
    public float lastAttack;
    public Transform Visual;
    WeaponParent audioS;
    bool CanDealDmg = false;
    Animator anim;
    bool attacking;
    UIPlayerInventory UiInventory;
    /// <summary>
    /// Enter and exit together keep toDamageList in line with the damageable non-player colliders
    /// currently overlapping.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.GetComponent<IDamageable>() != null && col.gameObject.GetComponent<IDamageable>().isPlayer() == false)
        {
            toDamageList.Add(col.transform);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.GetComponent<IDamageable>() != null && other.gameObject.GetComponent<IDamageable>().isPlayer() == false)
        {
            toDamageList.Remove(other.transform);
        }
    }

    void Awake()
    {
        UiInventory = GameManager.instance.UiInventory;
        anim = transform.parent.GetComponent<Animator>();
        audioS = GetComponentInParent<WeaponParent>();
        PlayerStats.DoubleShot += NunchuckAttack;
        Visual = transform.GetChild(0);
        Visual.gameObject.SetActive(false);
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
        }
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            Visual.gameObject.SetActive(false);
        }
        // This is checked before input, so a held attack stops as soon as the inventory opens or
        // the lock drops. attacking only turns on at GetKeyDown, so the key must be pressed again
        // afterward.
        if (UiInventory.inventory.opened||!GameManager.instance.getShootLock())
        {
            attacking = false;
            anim.SetBool("Attack", attacking);
            return;
        }
        if (Input.GetKeyDown(KeyCode.LeftControl) && GameManager.instance.UiInventory.inventory.opened == false)
        {
            audioS.PlayOneShot(AudioManager.Instance.PlayerSwordSound);
            attacking = true;
            anim.SetBool("Attack", attacking);
        }

        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            audioS.StopAudio();
            attacking = false;
            anim.SetBool("Attack", attacking);
        }
        if (attacking == true)
        {
            // With no targets there is no tick and lastAttack stays old. If the cooldown has
            // already passed, the first enemy to enter is hit on the next frame.
            if (toDamageList.Count == 0) return;
            // The interval is 0.5 minus mod/5, because index 5 ignores the modifier. For example,
            // mod 0.5 gives 0.4 seconds between hits.
            if (Time.time - lastAttack > AttackSpeedCalculator.instance.GetAttackSpeed(5) - GameManager.instance.Player.GetComponent<PlayerStats>().getAttackSpeedMod()/5)
            {
                NunchuckAttack(false);
                lastAttack = Time.time;
            }
        }
    }
    void NunchuckAttack(bool isDoubleShot)
    {
        // Iterates a snapshot. A null entry, meaning a destroyed target, triggers RemoveAt on
        // toDamageList at index tobeDeleted, which counts the entries hit so far.
        List<Transform> copyList = new List<Transform>(toDamageList);
        int tobeDeleted = 0;
        foreach (var col in copyList)
        {
            if (col == null) { toDamageList.RemoveAt(tobeDeleted); continue;  }
            col.GetComponent<IDamageable>().takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(isDoubleShot), 5
                , GameManager.instance.Player.GetComponent<PlayerStats>());
            col.GetComponent<IDamageable>().takeKnockBack(transform.position, 1);
            tobeDeleted ++;
        }
        
    }

    private void OnDestroy()
    {
        PlayerStats.DoubleShot -= NunchuckAttack;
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
