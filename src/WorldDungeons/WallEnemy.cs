/*
 * An enemy that damages the player every 0.5 seconds while they stay inside its trigger. It also
 * fires slow projectiles at the target's position every attackSpeed seconds. Bosses add a
 * repeating burst of six spread shots every four seconds. Projectiles stop at their aim point,
 * decay and are destroyed, and Die stops the burst and destroys every projectile still alive.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class WallEnemy : Enemy, IEnemy
{
    private List<Transform> projectilesList = new List<Transform>();
    private int TouchDmg;
    private float TouchDmgTikRate;
    private float lastTik;
    private bool DealTikDmg;
    private Coroutine lastCoroutine;


    void Start()
    {
        DealTikDmg = false;
        TouchDmgTikRate = 0.5f;
        // Touch damage copies dmg once, at Start.
        TouchDmg = dmg;
        // Starting one interval back lets the first tick land as soon as contact begins.
        lastTik = -TouchDmgTikRate;
        if (isBoss)
        {
            ChangeToBoss();
        }
    }
    public override void ChangeToBoss()
    {
        transform.localScale = Vector3.one;
        attackSpeed = 1.5f;

        base.ChangeToBoss();
    }

    public override void SetTarget(Transform target)
    {
        SetEnemySeen();
        this.target = target;
    }

    void Update()
    {
        if (checkUpdateStop())
        {
            return;

        }

        // The trigger callbacks below set and clear DealTikDmg.
        if (DealTikDmg && Time.time - lastTik > TouchDmgTikRate)
        {
            target.GetComponent<IDamageable>().takeDamage(TouchDmg, -1, thisHealthBar);
            lastTik = Time.time;

        }
        if (target != null)
        {

            if (Time.time - lastAttack > attackSpeed)
            {
                shoot();
                lastAttack = Time.time;

            }
        }

    }

    void shoot()
    {
        // The burst starts only once per boss: ShotGun keeps reassigning lastCoroutine, so after
        // this it is never null again.
        if (isBoss && lastCoroutine == null)
        {
            lastCoroutine = StartCoroutine(ShotGun());
        }
        aSource.PlayOneShot(AudioManager.Instance.PlayerStaffSound);
        Transform sProjectile = Instantiate(EnemyManager.Instance.BossProjectilePf, transform);
        projectilesList.Add(sProjectile);
        sProjectile.localScale *= 1.5f;
        sProjectile.AddComponent<WallEnemyProjectile>().SetTarget(dmg, target.position, transform, target);
    }

    IEnumerator ShotGun()
    {
        for (int i = 0; i < 6; i++)
        {
            float yOffset = UnityEngine.Random.Range(-1f, 1f);
            Transform wallProjectile = Instantiate(EnemyManager.Instance.BossProjectilePf, transform);
            projectilesList.Add(wallProjectile);
            wallProjectile.localScale *= 1.5f;
            // Each burst shot aims at the target's current x, with y shifted by up to 1 either
            // way.
            wallProjectile.AddComponent<WallEnemyProjectile>().SetTarget(dmg, new Vector2(target.position.x,target.position.y+yOffset), transform, target);


        }

        yield return new WaitForSeconds(4);

        // Restarts itself after four seconds and stores the new handle, so Die can stop the burst
        // that is running.
        lastCoroutine = StartCoroutine(ShotGun());

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            DealTikDmg = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            DealTikDmg = false;
        }
    }

    public override void Die(bool killedByPlayer)
    {
        if(lastCoroutine != null)
        {
            StopCoroutine(lastCoroutine);
        }

        // Iterates a copy; projectiles already destroyed compare equal to null and are skipped.
        foreach (Transform proj in new List<Transform>(projectilesList))
        {
            if (proj != null)
            {
                Destroy(proj.gameObject);
            }
        }

        base.Die(killedByPlayer);
    }
}

/// <summary>
/// A projectile that moves at 1 unit per second to a fixed point, then decays for 3 seconds before
/// it is destroyed; it only ever damages the player.
/// </summary>
class WallEnemyProjectile : MonoBehaviour
{
    Transform ObjectOwner;
    int speed;
    bool isDecaying, isShot;
    Vector2 targetPos;
    int damage;
    Transform target;

    public void SetTarget(int damage, Vector2 target, Transform objectOwner, Transform targetOb)
    {
        this.target = targetOb;
        isDecaying = false;
        speed = 1;
        ObjectOwner = objectOwner;
        // Aims 0.05 below the given point.
        targetPos = new Vector2(target.x, target.y-0.05f);
        this.damage = damage;
        isShot = true;
    }


    private void Update()
    {
        // MoveTowards arrives exactly, so a distance of 0 detects landing; movement then stops.
        if (Vector2.Distance(transform.position, targetPos) == 0 )
        {
            StartCoroutine(decaying());
            isShot = false;
        }
        if (isShot)
        {
            transform.position = Vector2.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
        }
    }
    IEnumerator decaying()
    {
        // Decaying projectiles ignore triggers, so a landed shot deals no damage.
        isDecaying = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = WeaponEquipAssets.Instance.landingParticle;
        yield return new WaitForSeconds(3);
        Destroy(gameObject);

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (isDecaying)
        {
            return;
        }
        string colTag = col.tag;
        // Objects tagged Collision or CollisionPet destroy the shot, and so does a missing owner.
        if (colTag == "Collision" || colTag == "CollisionPet")
        {
            Destroy(gameObject);
        }

        if(ObjectOwner == null)
        {
            Destroy(gameObject);
        }

        if (col.GetComponent<IDamageable>() == null)
        {
            return;
        }


        // Only a damageable that reports isPlayer is hit; the owner's health bar is passed along.
        if (col.GetComponent<IDamageable>().isPlayer())
        {
            col.GetComponent<IDamageable>().takeDamage(damage, -1, ObjectOwner.GetComponent<Enemy>().thisHealthBar);
            Destroy(gameObject);
        }



    }
}
