/*
 * Drives a summoner that spawns skeletons every 6 seconds while it wanders. It spawns 1 or 2
 * normally and 5 to 7 as a boss. Each skeleton starts at the necromancer's position and chases the
 * same target. Skeletons get no pause events of their own, so Pause, Continue and Die pass the
 * same action on to every skeleton still tracked in SkeletonList.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;
public class NecromancerEnemy : Enemy, IEnemy
{
    [SerializeField]
    private List<Transform> SkeletonList = new List<Transform>();
    private float SpawnRate;
    private float LastSpawned;
    [SerializeField]
    private Transform Skeleton;


    private void Start()
    {
        SpawnRate = 6;
        // Starting LastSpawned at minus SpawnRate makes the first batch spawn on the first
        // unblocked Update, because any positive Time.time minus -6 is more than 6.
        LastSpawned = -SpawnRate;
        if(isBoss) ChangeToBoss();
    }

    /// <summary>
    /// Records the target without calling the base SetTarget. The necromancer therefore keeps
    /// wandering to random points instead of pathing to the player.
    /// </summary>
    public override void SetTarget(Transform target)
    {
        SetEnemySeen();
        this.target = target;
    }

    public override void Pause()
    {
        base.Pause();
        foreach (var skeleton in new List<Transform>(SkeletonList))
        {
            if (skeleton == null) continue;
            skeleton.GetComponent<SkeletonClass>().OnPause();
        }
    }

    public override void Continue()
    {
        base.Continue();
        foreach (var skeleton in new List<Transform>(SkeletonList))
        {
            if (skeleton == null) continue;
            skeleton.GetComponent<SkeletonClass>().OnContinue();
        }
    }

    public override void Die(bool killedByPlayer)
    {
        foreach (var skeleton in new List<Transform>(SkeletonList))
        {
            if (skeleton == null) continue;
            Destroy(skeleton.gameObject);
        }
        base.Die(killedByPlayer);
    }

    private void Update()
    {
        if (checkUpdateStop()) return;

        if (Time.time - LastSpawned > SpawnRate)
        {
            // The integer Random.Range excludes its upper bound, giving 1 or 2 skeletons here and
            // 5 to 7 for a boss.
            var HowManyToSpawn = Random.Range(1, 3);
            float radius = 1f;
            if (isBoss)
            {
                HowManyToSpawn = Random.Range(5, 8);
                radius = 1.3f;
            }
            agent.destination = RandomNavSphere(transform.position, radius);
            for (int i = 0; i < HowManyToSpawn; i++)
            {
                SpawnSkeleton();
            }
            LastSpawned = Time.time;
        }
    }

    private void SpawnSkeleton()
    {
        var skeleton = Instantiate(Skeleton, EnemyManager.Instance.EnemyProjectilesContainer);
        SkeletonList.Add(skeleton);
        // The necromancer's dmg becomes both the skeleton's damage and its starting health.
        skeleton.AddComponent<SkeletonClass>().SetTarget(target, dmg);
        // Warp places the NavMeshAgent directly at the necromancer's position, not at the prefab's
        // spawn point.
        skeleton.GetComponent<NavMeshAgent>().Warp(transform.TransformPoint(Vector3.zero));
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist)
    {
        NavMeshHit hit;

        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out hit, dist, -1);

        return hit.position;
    }
}
