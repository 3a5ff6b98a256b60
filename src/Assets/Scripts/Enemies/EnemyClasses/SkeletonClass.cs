/*
 * Runs a skeleton minion that chases its target on the NavMesh and hits it every 2 seconds while
 * within 0.2 units. It takes damage as an IDamageable, ignores knockback and can be pulled. Its
 * health equals the damage value it is given. It pauses only when its owning necromancer calls
 * OnPause, and resumes on OnContinue.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
internal class SkeletonClass : MonoBehaviour, IDamageable
{
    bool Paused;
    private bool isDead;
    private Transform target;
    private NavMeshAgent agent;
    private SpriteRenderer sprite;
    private float health;
    private float dmg;
    private NecromancerEnemy holdingEnemy;
    private float attackSpeed;
    private float lastAttack;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        attackSpeed = 2;
        lastAttack = -attackSpeed;
        agent = transform.GetComponent<NavMeshAgent>();
        agent.speed = 0.4f;
        // Turning off the agent's up-axis and rotation updates keeps the 2D sprite upright while
        // it moves on the NavMesh.
        agent.updateUpAxis = false;
        agent.updateRotation = false;
    }

    /// <summary>
    /// Health and damage both take the same value, so a skeleton dealing 10 starts with 10 health.
    /// </summary>
    public void SetTarget(Transform target, int dmg)
    {
        health = dmg;
        this.dmg = dmg;
        this.target = target;
    }

    void Update()
    {
        if (Paused) return;
        if (isDead) return;
        if (target == null) return;
        agent.SetDestination(target.position);
        if (Vector2.Distance(transform.position, target.position) < 0.2f)
        {
            if (Time.time - lastAttack > attackSpeed)
            {
                DamagePlayer();
                lastAttack = Time.time;
            }
        }


    }

    private void DamagePlayer()
    {
        // Passes itself as the damage source, so whatever the target does with the caller refers
        // to this skeleton.
        target.GetComponent<IDamageable>().takeDamage(dmg, -1, this);
    }

    public void OnPause()
    {
        Paused = true;
    }

    public void OnContinue()
    {
        Paused = false;
    }

    /// <summary>
    /// Disabling the collider and setting isDead stops further hits and chasing. The second
    /// skeleton sprite is shown for 2 seconds before the object is destroyed.
    /// </summary>
    private IEnumerator deathAnimation()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        isDead = true;
        if (agent.isOnNavMesh)
            agent.isStopped = true;
        sprite.sprite = EntitiesAssets.instance.NecroMancerSkeleton[1];
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    public void takeDamage(float dmg, int whichWeapon, IDamageable caller)
    {
        this.health -= dmg;
        TextFeedback.Instance.InitFeedback((int)dmg, "Health", this.gameObject, false, false, ColorAssets.Instance.NeutralDamage);
        // The skeleton dies only when health drops below zero. A skeleton with 10 health hit for
        // exactly 10 reaches 0 and stays alive.
        if (this.health < 0)
            StartCoroutine(deathAnimation());
    }


    public void takeKnockBack(Vector3 positionOfKnocker, int strength)
    {
        return;
    }

    public bool isPlayer()
    {
        return false;
    }

    public Tuple<bool, Transform> canBePulledByPlayer()
    {
        return new Tuple<bool, Transform>(true, transform);
    }
}
