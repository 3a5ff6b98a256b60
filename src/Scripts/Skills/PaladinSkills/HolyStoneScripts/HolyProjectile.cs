/*
 * Projectile fired by a shooting holy stone. It flies toward a point at one unit per second, swaps
 * to a landing sprite on arrival and is destroyed three seconds later. In flight it damages the
 * first non-player IDamageable it touches and is removed, and anything tagged "Collision" also
 * removes it.
 */
using System.Collections;
using UnityEngine;

internal class HolyProjectile : MonoBehaviour
{
    private Transform ObjectOwner;
    private int speed;

    private bool isDecaying;
    private bool isShot;

    private Vector2 targetPos;
    private int damage;

    public void SetTarget(int damage, Vector2 target)
    {
        isDecaying = false;

        speed = 1;
        // Aims slightly below the given point.
        targetPos = new Vector2(target.x, target.y - 0.05f);
        this.damage = damage;
        isShot = true;
    }

    private void Update()
    {
        if (Vector2.Distance(transform.position, targetPos) == 0)
        {
            StartCoroutine(decaying());
            isShot = false;
        }

        if (isShot)
            transform.position = Vector2.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
    }

    IEnumerator decaying()
    {
        isDecaying = true;

        this.gameObject.GetComponent<SpriteRenderer>().sprite = WeaponEquipAssets.Instance.landingParticle;

        yield return new WaitForSeconds(3);

        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Once landed, it no longer hits anything.
        if (isDecaying) return;

        if (col.tag == "Collision")
            Destroy(this.gameObject);

        if (col.GetComponent<IDamageable>() == null) return;

        if (!col.GetComponent<IDamageable>().isPlayer())
        {
            col.GetComponent<IDamageable>().takeDamage(damage, -2, null);
            Destroy(this.gameObject);
        }
    }
}
