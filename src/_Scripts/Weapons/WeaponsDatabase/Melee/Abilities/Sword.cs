/*
 * A melee sword that turns toward the mouse every frame, flips its y scale and draw order by
 * angle, and swings while the left mouse is held, paced by the attack speed interval. A swing
 * enables the collider for 0.2 seconds and damages the first non-player damageable it enters.
 * PlayerStats.DoubleShot also starts a swing. While any weapon ability's animation time runs, the
 * sword is hidden and cannot attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sword : MonoBehaviour, IWeapon
{
    private List<Transform> Hitbox = new List<Transform>();

    private float lastAttack;
    private AudioSource aSource;

    private Animator swingAnimator;
    private SpriteRenderer weaponRenderer;
    private int damagableAmount;
    private UIPlayerInventory UiInventory;

    private Transform Visual;
    private Collider2D thisCol;

    private bool isDoubleShot;

    private bool weaponAbilityAnimation;

    private bool isAttacking;

    private void Awake()
    {
        thisCol = GetComponent<Collider2D>();
        thisCol.enabled = false;
        aSource = GetComponent<AudioSource>();
        swingAnimator = transform.GetChild(0).GetComponent<Animator>();
        weaponRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();


        WeaponAbility.usedWeaponAbility += WeaponAbilityAnimation;
        swingAnimator.SetBool("IsAttacking", false);
        Visual = transform.GetChild(0).GetChild(0);
        // The first grandchild starts hidden and is shown only while left shift is held.
        Visual.gameObject.SetActive(false);

        foreach (Transform t in transform)
        {
            Hitbox.Add(t);
        }

        PlayerStats.DoubleShot += Swing;
        UiInventory = GameManager.instance.UiInventory;
    }

    private void OnDestroy()
    {
        PlayerStats.DoubleShot -= Swing;
        WeaponAbility.usedWeaponAbility -= WeaponAbilityAnimation;
    }

    private void WeaponAbilityAnimation(float time, int whichWeapon)
    {
        // The weapon index is ignored, so every weapon ability's event hides the sword.
        StartCoroutine(WeaponAbilityAnim(time));
    }


    private IEnumerator WeaponAbilityAnim(float time)
    {
        // Hiding the renderer and raising weaponAbilityAnimation blocks attacks in Update for the
        // given time. With a time of 0 the block lifts almost at once.
        weaponRenderer.enabled = false;
        weaponAbilityAnimation = true;
        yield return new WaitForSeconds(time);
        weaponAbilityAnimation = false;
        weaponRenderer.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Triggers outside a live swing window, or after the swing already hit, do nothing.
        if (!isAttacking)
        { return; }
        if (col.GetComponent<IDamageable>() != null)
        {
            IDamageable enemyDamagable = col.GetComponent<IDamageable>();
            if (!enemyDamagable.isPlayer())
            {
                // getDmg receives the double-shot flag stored by the swing that is currently
                // running.
                enemyDamagable.takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(isDoubleShot), 2,
                GameManager.instance.Player.GetComponent<PlayerStats>());
                // Clearing the flag limits each swing to one damaged target.
                isAttacking = false;
            }
        }
    }


    /// <summary>
    /// Update insures that the weapon points towards the mouse click position
    ///  
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            Visual.gameObject.SetActive(true);
        }

        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            Visual.gameObject.SetActive(false);
        }




        //adjust the weapon orientation | Point the weapon towards the mouse
        Vector2 dir = ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position).normalized;
        transform.right = dir;
        Vector2 localScale = transform.localScale;

        //adjust the weapon pointing position 
        if (dir.x < 0)
        {
            localScale.y = -1;
        }
        if (dir.x > 0)
        {
            localScale.y = 1;
        }

        //localscale just inverses the weapon if its pointing negatively
        transform.localScale = localScale;

        // With z strictly between 0 and 180 the blade points upward and draws at order 2;
        // otherwise it draws at 4, on top of lower orders.
        if (transform.eulerAngles.z > 0 && transform.eulerAngles.z < 180)
        {
            weaponRenderer.sortingOrder = 2;
        }
        else
        {
            weaponRenderer.sortingOrder = 4;
        }



        // GetAttackSpeed(2) is the minimum number of seconds between swings, so holding the button
        // swings at that rate.
        if (Input.GetKey(KeyCode.Mouse0) && !UiInventory.inventory.opened && !weaponAbilityAnimation && Time.time - lastAttack > AttackSpeedCalculator.instance.GetAttackSpeed(2) && GameManager.instance.getShootLock())
        {

            // The sound is skipped while the source still plays, so rapid swings don't layer the
            // clip.
            if (!aSource.isPlaying)
            {
                aSource.PlayOneShot(AudioManager.Instance.PlayerSwordSound);
            }


            Swing(false);
            lastAttack = Time.time;
        }
    }

    private IEnumerator SwingAction(bool isDoubleShot)
    {
        // The collider is live only for this 0.2 second window, and isAttacking further limits it
        // to one hit.
        thisCol.enabled = true;
        this.isDoubleShot = isDoubleShot;
        isAttacking = true;
        swingAnimator.SetBool("IsAttacking", true);
        TriggerShake();

        yield return new WaitForSeconds(0.2f);
        isAttacking = false;

        thisCol.enabled = false;
        swingAnimator.SetBool("IsAttacking", false);
    }

    private void TriggerShake()
    {
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    private void Swing(bool isDoubleShot)
    {
        StartCoroutine(SwingAction(isDoubleShot));
    }

    public void ChangeLastAttack(float LastAttack)
    {
        lastAttack = LastAttack;
    }

    public float GetLastAttack()
    {
        return lastAttack;
    }

    /// <summary>
    /// Removes only this component; the GameObject and its children stay.
    /// </summary>
    public void DestroyThisComponent()
    {
        Destroy(this);
    }
}
