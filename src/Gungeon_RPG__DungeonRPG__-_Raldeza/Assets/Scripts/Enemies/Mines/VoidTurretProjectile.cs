/*
 * Carries a void turret shot from the turret to a point just below where the player was when it
 * fired, moving at one unit per second. On reaching that point it swaps its sprite to the landing
 * particle and destroys itself three seconds later, ignoring triggers in the meantime. Before
 * landing, touching the player deals damage and destroys the projectile. SetTarget must be called
 * right after the component is added, because Update relies on targetPos and speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class VoidTurretProjectile : MonoBehaviour
{
    Transform ObjectOwner;
    int speed;
    Transform target;
    bool isDecaying;
    bool isShot;
    Vector2 startingPoint;
    Vector2 targetPos;

    int damage;

    public void SetTarget(int damage, Transform target, Vector2 StartingPosition, Transform objectOwner)
    {
        startingPoint = StartingPosition;
        isDecaying = false;
        this.target = target;
        this.speed = 1;
        this.ObjectOwner = objectOwner;

        // Aimed 0.05 units below the player's position at the moment of firing. The target is not
        // followed afterward.
        targetPos = new Vector2(target.position.x, target.position.y - 0.05f);

        this.damage = damage;

        isShot = true;
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards lands exactly on targetPos, so the zero comparison holds once the shot
        // arrives. Clearing isShot then stops the movement.
        if (Vector2.Distance(this.transform.position, targetPos) == 0)
        {
            StartCoroutine(decaying());
            isShot = false;
        }
        if(isShot)
            this.transform.position = Vector2.MoveTowards(this.transform.position, targetPos, Time.deltaTime * speed);
    }

    IEnumerator decaying()
    {
        isDecaying = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = WeaponEquipAssets.Instance.landingParticle;
        yield return new WaitForSeconds(3);
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (isDecaying) return;

        // Destroy takes effect at the end of the frame, so the player check below still runs in
        // this call.
        if (ObjectOwner == null)
        {
            Destroy(this.gameObject);
        }

        if(col.GetComponent<IDamageable>() == null)
        {
            return;
        }
        // Only objects whose isPlayer returns true take damage. Other damageables let the shot
        // pass through.
        if (col.GetComponent<IDamageable>().isPlayer()) { 
            col.gameObject.GetComponent<IDamageable>().takeDamage(damage, -1);
            Destroy(this.gameObject);
        }
    }


}
