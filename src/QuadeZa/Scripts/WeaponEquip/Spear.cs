/*
 * Thrust weapon. Each SpearAttack plays the sword sound, fires the animator "Attack" trigger, and
 * enables the trigger collider together with isHitting for 0.5 seconds. Non-player damageables
 * entering in that window take getDmg damage with no knockback. LeftControl repeats on cooldown
 * index 4 (base 2.9), and DoubleShot starts a thrust without resetting the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spear : MonoBehaviour, IWeapon

{
    List<Transform> toDamageList = new List<Transform>();
    public float lastAttack;
    public Transform Visual;
    WeaponParent audioS;
    bool CanDealDmg = false;
    Animator anim;
    bool isHitting;
    Collider2D thisCol;
    private bool isDoubleShot;

    void OnTriggerEnter2D(Collider2D col)
    {
        // Both isHitting and the enabled collider are required, so contacts outside the 0.5 second
        // window are ignored.
        if (col.transform.GetComponent<IDamageable>() != null && isHitting)
        {
            var hittedObj = col.gameObject.GetComponent<IDamageable>();
            if (!hittedObj.isPlayer())
            {
                // isDoubleShot is whatever the latest SpearAnim stored, so a second thrust started
                // mid-window overwrites it.
                hittedObj.takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(isDoubleShot), 4,
                    GameManager.instance.Player.GetComponent<PlayerStats>());
            }
        }
    }
    void Awake()
    {
        thisCol = GetComponent<Collider2D>();
        thisCol.enabled = false;
        audioS = GetComponentInParent<WeaponParent>();
        anim = transform.GetComponent<Animator>();
        PlayerStats.DoubleShot += SpearAttack;
        // The indicator is this object's sibling, child 1 of the parent, not a child of the spear.
        Visual = transform.parent.GetChild(1);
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
        if (Input.GetKey(KeyCode.LeftControl) && GameManager.instance.UiInventory.inventory.opened == false
                                              && Time.time - lastAttack > AttackSpeedCalculator.instance.GetAttackSpeed(4)
                                              &&GameManager.instance.getShootLock())
        {
            SpearAttack(false);
            lastAttack = Time.time;
        }
    }

    void SpearAttack(bool isDoubleShot)
    {
        audioS.PlayOneShot(AudioManager.Instance.PlayerSwordSound);
        StartCoroutine(SpearAnim(isDoubleShot));
    }

    /// <summary>
    /// Everything before the yield runs at once, so isHitting is already true when the next physics
    /// step reports trigger entries.
    /// </summary>
    IEnumerator SpearAnim(bool isDoubleShot)
    {
        thisCol.enabled = true;
        this.isDoubleShot = isDoubleShot;
        isHitting = true;
        anim.SetTrigger("Attack");
        TriggerShake();
        yield return new WaitForSeconds(.5f);
        isHitting = false;
        thisCol.enabled = false;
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
        PlayerStats.DoubleShot -= SpearAttack;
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
