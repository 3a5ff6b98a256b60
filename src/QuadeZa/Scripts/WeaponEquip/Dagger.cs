/*
 * Dagger dash attack. LeftControl launches the player toward the mouse for 0.2 seconds with
 * movement locked, incoming damage locked and the trigger collider on. Enemies touched during the
 * dash take double damage, knockback and a debuff. Debuffed targets are tracked in toDebuffList,
 * which WeaponAbility's event uses to damage them all at once, and the onDecay events of
 * EnemyHealthBar, Dummy and BigDungeonEnemy prune it. The DoubleShot event runs the same dash
 * without resetting the cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dagger : MonoBehaviour, IWeapon
{
    List<Transform> toDamageList = new List<Transform>();
    List<Transform> toDebuffList = new List<Transform>();
    public float lastAttack;
    public Transform Visual;
    WeaponParent audioS;
    bool CanDealDmg = false;
    Animator anim;
    Camera mainCamera;
    PlayerMovement playerMovement;
    bool isDashing;
    Vector2 dashPoint;
    Rigidbody2D playerRb;
    HealthBar playerHealthBar;
    Collider2D thisCol;
    bool isDoubleShot;
    /// <summary>
    /// Acts only while isDashing, so contacts outside a dash do nothing, and the player itself is
    /// skipped.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.GetComponent<IDamageable>() != null&&
            isDashing)
        {
            var hittedObj = col.gameObject.GetComponent<IDamageable>();
            if (!hittedObj.isPlayer())
            {
                // Damage is twice getDmg for the current dash's double-shot flag, which DaggerDash
                // stores in the field before the collider turns on.
                hittedObj.takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(isDoubleShot) * 2,7, GameManager.instance.Player.GetComponent<PlayerStats>());
                hittedObj.takeKnockBack(transform.position, 1);

                //dagger addon
                if (col.transform.GetComponent<IDebuffable>()!=null)
                {
                    col.transform.GetComponent<IDebuffable>().SetDebuff(10, GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(),2);
                    // SetDebuff runs on every dash hit, but a transform is added to toDebuffList
                    // only once.
                    if (toDebuffList.Contains(col.transform)) return;
                    toDebuffList.Add(col.transform);
                }
            }
        }
    }

    /// <summary>
    /// Both parameters are ignored. The loop runs over a copy, so RemoveFromDebuffList can change
    /// the list mid-loop without breaking enumeration. Null entries are destroyed objects and are
    /// skipped, and no attacker is passed with this damage.
    /// </summary>
    void UseDaggerAbility(float time,int whichWeapon)
    {
        foreach (Transform col in new List<Transform>(toDebuffList))
        {
            if (col == null) continue;
            col.GetComponent<IDamageable>().takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(),-2, null);
        }
    }

    /// <summary>
    /// Only id 2 prunes the list, which is the same value passed as the third SetDebuff argument on
    /// a dash hit.
    /// </summary>
    void RemoveFromDebuffList(int whichDebuff, Transform debuffholder)
    {
        if (whichDebuff == 2) toDebuffList.Remove(debuffholder);
    }
    void Awake()
    {
        thisCol = GetComponent<Collider2D>();
        // The collider starts off, and only DaggerDash turns it on.
        thisCol.enabled = false;
        playerHealthBar = GameManager.instance.Player.GetComponent<PlayerStats>().playerHealthBar;
        playerRb = GameManager.instance.Player.GetComponent<Rigidbody2D>();
        InOptionsModeManager.paused += UnlockAfterDash;
        playerMovement = GameManager.instance.Player.GetComponent<PlayerMovement>();
        mainCamera = Camera.main;
        anim = transform.parent.GetComponent<Animator>();
        audioS = GetComponentInParent<WeaponParent>();
        EnemyHealthBar.onDecay+= RemoveFromDebuffList;
        Dummy.onDecay += RemoveFromDebuffList;
        BigDungeonEnemy.onDecay += RemoveFromDebuffList;
        WeaponAbility.usedWeaponAbility += UseDaggerAbility;
        PlayerStats.DoubleShot += DaggerDashAttack;
        // The child 0 visual is shown only while LeftShift is held; Update toggles it.
        Visual = transform.GetChild(0);
        Visual.gameObject.SetActive(false);
    }

    public void ChangeLastAttack(float LastAttack)
    {
        lastAttack = LastAttack;
    }

    /// <summary>
    /// Reapplied every physics step while dashing, which keeps the player at dashPoint velocity for
    /// the whole 0.2 seconds.
    /// </summary>
    void FixedUpdate()
    {
        if (isDashing)
        {
            playerRb.velocity = dashPoint;
        }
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
                                              && Time.time - lastAttack > AttackSpeedCalculator.instance.GetAttackSpeed(7) 
                                              && GameManager.instance.getShootLock())
        {
            DaggerDashAttack(false);
            lastAttack = Time.time;
        }
    }

    void DaggerDashAttack(bool isDoubleShot)
    {
        audioS.PlayOneShot(AudioManager.Instance.PlayerSwordSound);
        StartCoroutine(DaggerDash(isDoubleShot));
        StartCoroutine(DaggerAnim());

    }

    IEnumerator DaggerDash(bool isDoubleShot)
    {
        this.isDoubleShot = isDoubleShot;
        isDashing = true;
        playerMovement.LockMove(true);
        thisCol.enabled = true;
        TriggerShake();
        Vector2 startPoint = GameManager.instance.Player.position;
        // Ray2D normalizes its direction, so GetPoint(0.4f) − startPoint is 0.4 units toward the
        // mouse, and normalizing that gives a unit vector. A mouse offset of (3, 4) gives (0.6,
        // 0.8) and a dashPoint of (1.2, 1.6).
        Vector2 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition) - (Vector3)startPoint;
        Ray2D ray = new Ray2D(startPoint, mousePos);
        Vector2 endPoint = (ray.GetPoint(0.4f) - startPoint).normalized;
        dashPoint = endPoint * 2f;
        // The damage lock length matches the 0.2 second wait below.
        playerHealthBar.LockPlayerGetDmg(0.2f);
        yield return new WaitForSeconds(0.2f);
        UnlockAfterDash( isDoubleShot);
    }

    /// <summary>
    /// Ends the dash. The collider goes off, movement is unlocked, and velocity is zeroed so the
    /// player does not keep sliding at dash speed.
    /// </summary>
    void UnlockAfterDash(bool isDoubleShot)
    {
        isDashing = false;
        thisCol.enabled = false;
        playerMovement.LockMove(false);
        playerRb.velocity = Vector2.zero;
    }

    /// <summary>
    /// Moves the offset by 0.01 on both axes and back within the same frame.
    /// </summary>
    void TriggerShake()
    {
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }
    /// <summary>
    /// This overload only clears isDashing and toDamageList. It leaves the collider, the movement
    /// lock and the velocity as they are.
    /// </summary>
    void UnlockAfterDash()
    {
        isDashing = false;
        toDamageList.Clear();
    }
    IEnumerator DaggerAnim()
    {
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(.2f);
        yield return new WaitForSeconds(.1f);

    }

    private void OnDestroy()
    {
        Dummy.onDecay -= RemoveFromDebuffList;
        EnemyHealthBar.onDecay -= RemoveFromDebuffList;
        WeaponAbility.usedWeaponAbility -= UseDaggerAbility;
        BigDungeonEnemy.onDecay -= RemoveFromDebuffList;
        InOptionsModeManager.paused -= UnlockAfterDash;
        PlayerStats.DoubleShot -= DaggerDashAttack;
        // Destroying the component stops its coroutines, so a dash in progress would never reach
        // UnlockAfterDash. This block releases the movement lock and stops the player instead.
        if (isDashing)
        {
            playerMovement.LockMove(false);
            playerRb.velocity = Vector2.zero;
        }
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
