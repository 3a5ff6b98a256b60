/*
 * Runs a ranged enemy that chases the target until it is within LaserRange. It then moves to a
 * nearby random point for 1.5 seconds while a blue line keeps tracking the player, then fires one
 * red laser along the last aimed direction. goRandomDir sets the followingPlayer and goingRandom
 * flags that Update checks. shootLaser starts delay, which later clears those flags, so the chase
 * can resume about one second after the shot.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class LaserEnemy : Enemy, IEnemy
{
    private bool goingRandom;
    private bool followingPlayer;
    private float shootingDistance;
    private LineRenderer lr;
    private float LaserRange;
    private Vector3 offset;
    /// <summary>
    /// Single-bit layer masks for layers 7 and 9; shootLaser ORs them so the ray only considers
    /// colliders on those two layers.
    /// </summary>
    private const int LayerMask =
        1 << 7;
    private const int LayerMask1 =
        1 << 9;

    private void Start()
    {
        // A small fixed offset, (-0.018, -0.02, 0), added to the target position when aiming and
        // drawing the beam.
        offset = new Vector3(-0.9f, -1, 0) * 0.02f;
        goingRandom = false;
        followingPlayer = false;
        shootingDistance = 5;
        lr = GetComponent<LineRenderer>();
        lr.startWidth = 0.1f;
        lr.enabled = false;
        LaserRange = 0.6f;
        if (isBoss) ChangeToBoss();
    }

    public override void Die(bool killedByPlayer)
    {
        if (lr != null)
            lr.enabled = false;
        base.Die(killedByPlayer);
    }

    /// <summary>
    /// A boss gets a longer trigger range (1 instead of 0.6) and a reset scale before the shared
    /// boss setup runs.
    /// </summary>
    public override void ChangeToBoss()
    {
        LaserRange = 1f;
        transform.localScale = Vector3.one;
        base.ChangeToBoss();
    }

    private void Update()
    {
        if (checkUpdateStop()) return;

        // During the aiming phase the beam is redrawn every frame from this enemy to the target,
        // so it visibly follows the player.
        if (followingPlayer)
        {
            lr.gameObject.transform.position = transform.position;
            lr.SetPosition(0, transform.position);
            lr.SetPosition(1, target.position + offset);
            return;
        }

        // While a shot cycle is running, pathing is left to goRandomDir and no new cycle can
        // start.
        if (goingRandom) return;

        if (Vector2.Distance(transform.position, target.position) < LaserRange)
        {
            StartCoroutine(goRandomDir());
            return;
        }

        agent.SetDestination(target.position);
    }

    /// <summary>
    /// The beam's second point keeps the last tracked target position unless a wall is hit, which
    /// cuts it short at the hit point. A hit on a player applies dmg instead.
    /// </summary>
    private void shootLaser(Vector3 dir)
    {
        lr.material.SetColor("_Color", Color.red);
        // delay is started before the death check, so the beam is still hidden and goingRandom
        // still cleared even if this enemy died while aiming.
        StartCoroutine(delay());
        if (isDead()) return;
        var h = Physics2D.Raycast(transform.position, dir, shootingDistance, LayerMask | LayerMask1);

        Debug.DrawLine(transform.position, transform.position + (dir * shootingDistance), Color.blue, 2f);

        aSource.PlayOneShot(AudioManager.Instance.EnemyShoot);
        if (h.collider == null || h.collider.tag == "Enemy") return;

        if (h.collider.tag == "Collision" || h.collider.tag == "CollisionPet")
        {
            lr.SetPosition(1, h.point);
        }
        else if (h.collider.tag == "Player")
        {
            h.collider.GetComponent<IDamageable>().takeDamage(dmg, -1, thisHealthBar);
        }
    }

    /// <summary>
    /// Hides the beam 0.5 seconds after the shot and unblocks Update after one more 0.5 seconds.
    /// </summary>
    private IEnumerator delay()
    {
        yield return new WaitForSeconds(0.5f);
        lr.enabled = false;
        yield return new WaitForSeconds(0.5f);
        goingRandom = false;
    }

    /// <summary>
    /// The direction is fixed only after the 1.5 seconds of waiting. A player who moves after that
    /// moment can dodge the shot.
    /// </summary>
    private IEnumerator goRandomDir()
    {
        goingRandom = true;
        followingPlayer = true;
        lr.enabled = true;
        lr.material.SetColor("_Color", Color.blue);

        var randomDir = RandomNavSphere(this.transform.position, 0.4f, -1);
        agent.SetDestination(randomDir);
        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(0.5f);

        var newTargetPos = target.position + offset;
        var dir = (newTargetPos - transform.position).normalized;
        followingPlayer = false;
        shootLaser(dir);
    }

    /// <summary>
    /// Layer mask -1 on NavMesh.SamplePosition accepts every NavMesh area, and the sampling radius
    /// equals dist.
    /// </summary>
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        NavMeshHit hit;

        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out hit, dist, layermask);

        return hit.position;
    }
}
