/*
 * Enemy that alternates between stunning and damaging. Each regular attack fires a crowd-control
 * projectile and moves the mage to a random spot near the target. When a mage projectile stuns the
 * player, it switches to rapid damage shots for 2.8 seconds. Spawned projectiles are tracked so
 * they are destroyed when the mage dies. As a boss it attacks faster, is larger and surrounds the
 * target with four damage shots.
 */
using System.Collections;
using System.Collections.Generic;
using DefaultNamespace;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;

public class CCMage : Enemy, IEnemy
{
    [SerializeField] Transform CCPf;
    [SerializeField] Transform DmgPf;

    float lastDmgAttack;
    float dmgAttackSpeed;

    bool playerIsStunned;

    List<Transform> projectileList = new List<Transform>();
    private void Start()
    {
        // StunnedPlayer is static, so a stun from any mage's projectile puts every subscribed mage
        // into its damage phase.
        CCMageProjectile.StunnedPlayer += PlayerStunned;
        attackSpeed = 1.4f;
        if(isBoss)
        {
            ChangeToBoss();
        }
    }

    public void PlayerStunned()
    {
        dmgAttackSpeed = 0.5f;
        // Backdating by the interval lets the first damage shot fire on the next Update. At one
        // shot per 0.5 s, the 2.8 s stun yields about six shots.
        lastDmgAttack = Time.time - dmgAttackSpeed;
        playerIsStunned = true;
        StartCoroutine(playerStunDur());
    }

    IEnumerator playerStunDur()
    {
        if (!isDead())
            agent.ResetPath();
        yield return new WaitForSeconds(2.8f);
        // Resetting lastAttack makes the next stun shot wait a full attackSpeed after the stun
        // ends.
        lastAttack = Time.time;
        playerIsStunned = false;
    }
    public override void ChangeToBoss()
    {
        // Set before base.ChangeToBoss, so boss mages attack every 1 s instead of 1.4 s.
        attackSpeed = 1;
        transform.localScale *= 2f;
        base.ChangeToBoss();
    }
    public override void SetTarget(Transform target)
    {
        base.SetTarget(target);
        // With attackSpeed 1.4 the elapsed time starts at 1.0, so the first attack comes 0.4 s
        // after targeting.
        lastAttack = Time.time - attackSpeed + 0.4f;
        agent.ResetPath();
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist)
    {
        NavMeshHit navHit;
        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out navHit, dist, -1);
        return navHit.position;
    }
    void Update()
    {
        if(checkUpdateStop())
        {
            return;
        }
        if(playerIsStunned)
        {
            if (Time.time - lastDmgAttack > dmgAttackSpeed)
            {
                SpawnCCDmg(false);
                lastDmgAttack = Time.time;
            }
            return;
        }
        if (Time.time - lastAttack > attackSpeed)
        {
            SpawnCCDmg(true);
            agent.SetDestination(RandomNavSphere(target.position, 0.9f));
            lastAttack = Time.time;
        }
    }
    void SpawnCCDmg(bool isCC)
    {
        // Boss damage shots are four projectiles at double scale, placed up, left, down and right
        // of the target rather than at the mage.
        if(isBoss && !isCC)
        {
            for (int i = 0; i < 4; i++)
            {
                CCMageProjectile CCM = Instantiate(DmgPf, EnemyManager.Instance.EnemyProjectilesContainer).AddComponent<CCMageProjectile>();
                CCM.SetTarget(target, dmg, false, isBoss, thisHealthBar);
                CCM.transform.localScale *= 2f;
                switch (i)
                {
                    case 0:
                        CCM.transform.position = target.position + Vector3.up * 0.7f;
                        break;
                    case 1:
                        CCM.transform.position = target.position + Vector3.left * 0.8f;
                        break;
                    case 2:
                        CCM.transform.position = target.position + Vector3.down * 0.9f;
                        break;
                    case 3:
                        CCM.transform.position = target.position + Vector3.right * 0.9f;
                        break;
                }

                projectileList.Add(CCM.transform);
            }
            return;
        }
        CCMageProjectile ccm = null;
        if(isCC)
        {
            ccm = Instantiate(CCPf, EnemyManager.Instance.EnemyProjectilesContainer).AddComponent<CCMageProjectile>();
        }
        else
        {
            ccm = Instantiate(DmgPf, EnemyManager.Instance.EnemyProjectilesContainer).AddComponent<CCMageProjectile>();
        }
        if(isBoss)
        {
            ccm.transform.localScale *= 1.4f;
        }
        ccm.SetTarget(target,dmg,isCC,isBoss,thisHealthBar);
        // TransformPoint(Vector3.zero) is the mage's own world position.
        ccm.transform.position = transform.TransformPoint(Vector3.zero);
        projectileList.Add(ccm.transform);
    }

    public override void Die(bool killedByPlayer)
    {
        // Iterates a copy and skips entries already destroyed, which Unity's null comparison
        // reports as null.
        foreach (Transform p in new List<Transform>(projectileList))
        {
            if(p != null)
                Destroy(p.gameObject);
        }
        CCMageProjectile.StunnedPlayer -= PlayerStunned;
        base.Die(killedByPlayer);
    }

    private void OnDestroy()
    {
        // Also unsubscribes when the mage is destroyed without Die. Removing a handler that is no
        // longer attached does nothing.
        CCMageProjectile.StunnedPlayer -= PlayerStunned;
    }
}
