/*
 * Controls a slow golem that every 5 or 6 seconds rolls a LightningStone at the player's current
 * position and steps to a random point nearby. A non-boss golem also places one wall object near a
 * fixed room point each roll and destroys the previous one. It keeps track of the stones it rolled
 * so Die can remove any still alive.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using Unity.VisualScripting;

public class LightningGolemEnemy : Enemy, IEnemy
{
    private List<Transform> lightningStoneList = new List<Transform>();

    private Transform lastWallOf;

    [SerializeField]
    private Transform LightningStonePf;

    [SerializeField]
    private Transform wallOfPf;

    [SerializeField]
    private Transform LightningPf;

    /// <summary>
    /// Fixed world coordinates used as the center for placing wall objects in RollStone.
    /// </summary>
    private Vector3 middleOfBossRoom = new Vector3(12.18f, 4.09f, 0);

    private void Start()
    {
        attackSpeed = 5;
        agent.speed = 0.6f;
        if (isBoss) ChangeToBoss();
    }

    public override void ChangeToBoss()
    {
        transform.localScale *= 1.5f;
        base.ChangeToBoss();
    }

    public override void SetTarget(Transform target)
    {
        base.SetTarget(target);
        agent.ResetPath();
        // Setting lastAttack back by attackSpeed minus one second makes the first roll come about
        // one second after a target is assigned. With attackSpeed 5, lastAttack becomes now minus
        // 4, so the condition passes after more than 5 seconds, one second from now.
        lastAttack = Time.time - attackSpeed + 1;
    }

    private void Update()
    {
        if (checkUpdateStop()) return;

        if (Time.time - lastAttack > attackSpeed)
        {
            RollStone();
            // The integer overload of Random.Range excludes its upper bound, so the next wait is 5
            // or 6 seconds.
            attackSpeed = Random.Range(5, 7);
            lastAttack = Time.time;

            var randomDir = RandomNavSphere(transform.position, 0.4f);
            agent.SetDestination(randomDir);
        }
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist)
    {
        NavMeshHit hit;

        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out hit, dist, -1);

        return hit.position;
    }

    /// <summary>
    /// Stones go under the shared projectile container and start at this golem's position. A boss's
    /// stones are 1.4 times larger. Bosses return before the wall step, so only a non-boss keeps
    /// one wall object alive at a time.
    /// </summary>
    private void RollStone()
    {
        Transform LightningStone = Instantiate(LightningStonePf, EnemyManager.Instance.EnemyProjectilesContainer);
        lightningStoneList.Add(LightningStone.AddComponent<LightningStone>().transform);
        if (isBoss)
            LightningStone.transform.localScale *= 1.4f;
        LightningStone.position = transform.TransformPoint(Vector3.zero);
        LightningStone.GetComponent<LightningStone>().SetTarget(target.position, LightningPf, dmg, this);
        if (isBoss) return;
        if (lastWallOf != null)
        {
            Destroy(lastWallOf.gameObject);
        }

        Transform wallOf = Instantiate(wallOfPf, EnemyManager.Instance.EnemyProjectilesContainer);
        lastWallOf = wallOf;
        wallOf.position = RandomNavSphere(middleOfBossRoom, 0.2f);
    }

    public override void Die(bool killedByPlayer)
    {
        // Iterating over a copy of the list lets the loop destroy objects safely. Null checks skip
        // stones that already destroyed themselves after their six seconds.
        foreach (var stone in new List<Transform>(lightningStoneList))
        {
            if (stone != null)
                Destroy(stone.gameObject);
        }
        if (lastWallOf != null)
        {
            Destroy(lastWallOf.gameObject);
        }
        base.Die(killedByPlayer);
    }
}
