/*
 * Controls a temporary skeleton ally that follows its holder on the navigation mesh, chases the
 * first target in its list, hits it, and dies when its timer runs out. SetSpawner must be called
 * right after creation, because it sets the holder, takes the current target list, sets damage to
 * half the player's damage and starts the countdown coroutine. Target changes arrive through
 * TargetManager's static events and pause state arrives through InOptionsModeManager; all of these
 * are subscribed in Awake and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

internal class CompanionSkeleton : MonoBehaviour, IPausable
{
    private bool isDead;
    private NavMeshAgent agent;
    private List<Transform> targets = new List<Transform>();
    private SpriteRenderer sprite;
    private Transform holder;
    private float dmg;
    private float attackSpeed, lastAttack;
    private bool pause;
    public void SetSpawner(Transform spawner, int timer, Vector2 Pos)
    {
        holder = spawner;
        targets = TargetManager.instance.GetCurrentTargets();
        dmg = IndividualPlayerProgress.Instance.currentProgress.Damage * 0.5f;
        agent.Warp(GetNavMesh.instance().getNearestNavMesh(Pos));
        StartCoroutine(deathAnimation(timer));
    }

    private void Awake()
    {
        InOptionsModeManager.paused += OnPause;
        InOptionsModeManager.continued += OnContinue;
        TargetManager.foundTarget += SetTarget;
        TargetManager.targetLeft += RemoveTarget;

        sprite = GetComponent<SpriteRenderer>();
        attackSpeed = 2;
        lastAttack = -attackSpeed;
        agent = transform.GetComponent<NavMeshAgent>();
        agent.speed = 0.4f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
    }

    public void SetTarget(Transform target)
    {
        if (targets.Contains(target) == false)
        {
            targets.Add(target);
        }
    }
    public void RemoveTarget(Transform target)
    {
        if (targets.Contains(target))
        {
            targets.Remove(target);
        }
    }

    private void Update()
    {
        if (isDead) return;
        // At 2 units or more from the holder, the skeleton teleports to a point near a 0.16 ring
        // around the holder instead of walking back.
        if (Vector2.Distance(transform.position, holder.position) >= 2f)
        {
            agent.Warp(GetNavMesh.instance().getOuterCircleNavMesh(holder.position, 0.16f));
            return;
        }
        if (pause)
        {
            agent.SetDestination(holder.position);
            return;
        }
        if (targets.Count == 0)
        {
            agent.SetDestination(holder.position);
            return;
        }

        agent.SetDestination(targets[0].position);
        

        // Attacks only within 0.2 units and at most once every 2 seconds; lastAttack starts at -2,
        // so the first hit can land at once.
        if (Vector2.Distance(transform.position, targets[0].position) < 0.2f && Time.time - lastAttack > attackSpeed)
        {
            DamageTarget();
            lastAttack = Time.time;
        }

    }

    private void DamageTarget()
    {
        targets[0].GetComponent<IDamageable>().takeDamage(dmg, -3, null);
    }

    private void OnDestroy()
    {
        InOptionsModeManager.paused -= OnPause;

        InOptionsModeManager.continued -= OnContinue;

        TargetManager.foundTarget -= SetTarget;

        TargetManager.targetLeft -= RemoveTarget;
    }
    IEnumerator deathAnimation(int timer)
    {
        yield return new WaitForSeconds(1f);
        // A paused tick keeps the count. Unpaused, timer 3 is checked as 3, 2, 1 and then 0, one
        // second apart, and the check that sees 0 stops the agent, swaps in the death sprite and
        // destroys the object 2 seconds later.
        int realTimer = pause ? timer : timer - 1;

        if (timer <= 0)
        {
            isDead = true;
            agent.isStopped = true;
            sprite.sprite = EntitiesAssets.instance.NecroMancerSkeleton[1];
            yield return new WaitForSeconds(2f);
            Destroy(gameObject);
        }



        StartCoroutine(deathAnimation(realTimer));
    }

    public void OnPause()
    {
        pause = true;
    }

    public void OnContinue()
    {
        pause = false;
    }
}
