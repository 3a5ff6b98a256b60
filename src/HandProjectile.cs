/*
 * Runs one melee hand swing toward the mouse and then pulls it back to the player. initShot must
 * run first: it stores the player, hides the sprite, raises the static OnHit event with the aim
 * direction and starts one of two timed coroutines. Empowered swings last 0.3 s per phase and
 * plain swings 0.15 s. FixedUpdate keeps moving the object toward lastDir, and the coroutines
 * retarget lastDir during the return phase. OnTriggerEnter2D damages and debuffs each IDamageable
 * other than the owner set by SetOwnerObject, but only while the swing is going out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandProjectile : MonoBehaviour
{
    private IDamageable ObjectOwner;
    public bool isDoubleShot { get; set; }
    private bool DoubleShot;
    private Sprite StartSprite;
    private bool isEmpowered;
    private SpriteRenderer thisSprite;
    private Transform player;
    private bool isHitting;
    private Vector2 lastDir;
    private Vector2 StartPos;
    private HandProjectile HandWeapon;
    public void initShot(Transform player, bool isEmpowered)
    {
        this.player = player;
        thisSprite = GetComponent<SpriteRenderer>();
        StartSprite = thisSprite.sprite;
        thisSprite.sprite = null;
        Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 pointDir = mouse - ((Vector2)transform.position);
        Vector2 dir = (mouse - (Vector2)transform.position).normalized;

        // lastDir holds a target world position, not a direction; here it is the mouse point that
        // FixedUpdate moves toward.
        lastDir = mouse;
        // OnHit is static, so every subscriber hears about swings from every instance; with no
        // subscribers the null-conditional skips the call.
        OnHit?.Invoke(dir);
        this.isEmpowered = isEmpowered;


        // Atan2(y, x) gives the angle from the +x axis, e.g. pointDir (0, 1) gives 90 degrees, so
        // the swing rotates to face straight up.
        float angle = MathF.Atan2(pointDir.y, pointDir.x) * Mathf.Rad2Deg;

        if (this.isEmpowered) { StartCoroutine(HittingActionDoubleRange(angle)); }
        else { StartCoroutine(HittingAction(angle)); }

    }

    IEnumerator HittingActionDoubleRange(float angle)
    {
        //rotates immidiatly to the direction of the mouse
        transform.rotation = Quaternion.Euler(0, 0, angle);

        //Makes the "Sword" visible again
        thisSprite.sprite = StartSprite;
        // After 0.3 s the return phase starts: isGoingBack blocks further hits and lastDir moves
        // to a point just below the player.
        yield return new WaitForSeconds(.3f);
        isGoingBack = true;

        lastDir = new Vector3(player.transform.position.x, player.transform.position.y - .0615f);

        yield return new WaitForSeconds(.3f);

        //makes the Sprite invisible
        thisSprite.sprite = null;
        // Snaps to the return point, because at 2 units per second the movement may not have
        // arrived within 0.3 s, then destroys the swing.
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y - .0615f);
        transform.rotation = Quaternion.Euler(0, 0, 0);
        isGoingBack = false;

        Destroy(gameObject);
    }

    IEnumerator HittingAction(float angle)
    {
        //rotates immidiatly to the direction of the mouse
        transform.rotation = Quaternion.Euler(0, 0, angle);

        //Makes the "Sword" visible again
        thisSprite.sprite = StartSprite;
        // Same two phases as the empowered version, with half the timing and therefore a shorter
        // reach.
        yield return new WaitForSeconds(.15f);
        isGoingBack = true;

        lastDir = new Vector3(player.transform.position.x, player.transform.position.y - .0615f);

        yield return new WaitForSeconds(.15f);

        //makes the Sprite invisible
        thisSprite.sprite = null;
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y - .0615f);
        transform.rotation = Quaternion.Euler(0, 0, 0);
        isGoingBack = false;

        Destroy(gameObject);
    }
    public delegate void HitAction(Vector2 dir);

    public static event HitAction OnHit;

    private List<Transform> HookedList = new List<Transform>();

    private bool isGoingBack;
    private bool hasHooked;
    private void FixedUpdate()
    {
        // Hooked targets move at the same speed as the swing toward its current position, so they
        // follow it back to the player; destroyed entries compare equal to null and are skipped.
        if (hasHooked == true)
        {
            foreach (Transform item in HookedList)
            {
                if (item == null) { continue; }
                item.position = Vector2.MoveTowards(item.position, transform.position, 2 * Time.fixedDeltaTime);
            }
        }

        // Speed is 2 units per second, e.g. with a fixedDeltaTime of 0.02 it moves 0.04 units per
        // step.
        transform.position = Vector2.MoveTowards(transform.position, lastDir, 2 * Time.fixedDeltaTime);


    }

    public void SetOwnerObject(IDamageable ObjectOwner)
    {
        this.ObjectOwner = ObjectOwner;
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Once the swing is returning it no longer deals damage or hooks anything.
        if (isGoingBack == true) { return; }
        //Conditional statement: if the "Object" has the Interface IDamageable it will deal damage to it, unless its the Object sending out the projectile
        if (col.gameObject.GetComponent<IDamageable>() != null && ObjectOwner != col.gameObject.GetComponent<IDamageable>())
        {
            // This local shadows the player field, so damage is read from the GameManager player's
            // stats.
            Transform player = GameManager.instance.Player;

            IDamageable temp = col.gameObject.GetComponent<IDamageable>();
            IDebuffable tempDebuffable = col.gameObject.GetComponent<IDebuffable>();
            if (isEmpowered)
            {
                // The tuple's Item1 says whether the target can be pulled and Item2 gives the
                // transform to drag along.
                if (temp.canBePulledByPlayer().Item1)
                {
                    hasHooked = true;
                    HookedList.Add(temp.canBePulledByPlayer().Item2);
                }

                // Empowered hits deal twice the player damage; plain hits apply the same debuff
                // call without doubling.
                temp.takeDamage(player.GetComponent<PlayerStats>().getDmg(isDoubleShot) * 2, 0, ObjectOwner);
                tempDebuffable.SetDebuff(10, 0, 3);
            }
            else
            {
                temp.takeDamage(player.GetComponent<PlayerStats>().getDmg(isDoubleShot), 0, ObjectOwner);
                tempDebuffable.SetDebuff(10, 0, 3);
            }

            // After the first hit, later hits in the same swing pass true to getDmg.
            isDoubleShot = true;
        }
    }
}
