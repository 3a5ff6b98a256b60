/*
 * Moves a pet projectile toward its target at 2 units per second and damages the first non-player
 * damageable it touches. When the target is gone or reached, the projectile stops, swaps to a
 * landing sprite and is destroyed after 3 s. During that decay it deals no damage. It does not
 * move until initProjectile has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PetProjectile : MonoBehaviour
{
    private int speed;
    private Transform target;
    private Transform player;
    private bool isShot;
    private bool isDecaying;
    public void initProjectile( Transform target, Transform player)
    {
        isDecaying = false;
        speed = 2;
        this.target = target;
        this.player = player;
        isShot = true;
    }
    void Update()
    {
        if (target == null)
        {
            StartCoroutine(decaying());
            isShot = false;
            return;
        }
        // MoveTowards never overshoots, so an exact distance of 0 is reached on arrival.
        if (Vector2.Distance(transform.position, target.position) == 0)
        {
            StartCoroutine(decaying());
            isShot = false;
        }
        if (isShot)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, Time.deltaTime * speed);
        }
    }
    private IEnumerator decaying()
    {
        isDecaying = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = WeaponEquipAssets.Instance.landingParticle;
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (isDecaying)
        {
            return;
        }
        // A hit destroys the projectile at once, skipping the decay.
        if(col.gameObject.GetComponent<IDamageable>() != null && player.GetComponent<IDamageable>() != col.gameObject.GetComponent<IDamageable>())
        {
            col.gameObject.GetComponent<IDamageable>().takeDamage(player.GetComponent<PlayerStats>().getPetDamage(),(int)DebuffTypes.None,null);
            Destroy(gameObject);
        }
    }
}
