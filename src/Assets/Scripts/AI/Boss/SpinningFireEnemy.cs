/*
 * Drives a fire-spinning enemy that chases its target, periodically dashes away from the player
 * while leaving a trail of damaging burning areas, and hits the target up close. SpinningFireEnemy
 * spawns the BurningArea objects during its dash coroutine and keeps them in a list so it can
 * pause, resume and destroy them along with itself. Each BurningArea runs its own destroy timer,
 * drifts toward a point chosen by the enemy, and damages the player on contact while active.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class SpinningFireEnemy : Enemy, IEnemy
{
    [SerializeField] private Transform BurningAreaPf;
    /// <summary>
    /// Destroyed areas are not removed, so the loops below copy the list and skip entries that
    /// compare as null.
    /// </summary>
    private List<BurningArea> burningArea = new List<BurningArea>();

    private float lastDash;
    private float DashCd;
    private bool isDashing;
    private Coroutine lastCoroutine;

    const float startSpeed = .5f;
    private int dashTime;
    private Animator spinAnim;
    void Start()
    {
        spinAnim = transform.GetChild(1).GetComponent<Animator>();
        dashTime = 10;
        DashCd = 7;
        // Starting at -DashCd + 2 makes the first dash fire once Time.time exceeds 2, since
        // Time.time - (-5) must exceed 7.
        lastDash = -DashCd + 2;
        attackSpeed = 2;
        agent.speed = startSpeed;
        if (isBoss)
        {
            ChangeToBoss();
        }
    }
    public override void Pause()
    {
        base.Pause();
        foreach (BurningArea burner in new List<BurningArea>(burningArea))
        {
            if (burner == null)
            {
                continue;
            }
            burner.PauseThis();
        }
    }
    public override void Continue()
    {
        base.Continue();
        foreach (BurningArea burner in new List<BurningArea>(burningArea))
        {
            if (burner == null)
            {
                continue;
            }
            burner.ContinueThis();
        }
    }
    public override void Die(bool killedByPlayer)
    {
        // extra step to turn off anim now the new one is questioning it
        dead = true;
        if (spinAnim != null)
        {
            spinAnim.enabled = false;
        }
        if (lastCoroutine != null)
        {
            StopCoroutine(lastCoroutine);
        }
        base.Die(killedByPlayer);
        foreach (BurningArea burner in new List<BurningArea>(burningArea))
        {
            if (burner == null)
            {
                continue;
            }
            Destroy(burner.gameObject);
        }
    }
    public override void ChangeToBoss()
    {
        dashTime = 20;
        transform.localScale = Vector3.one;
        base.ChangeToBoss();
    }
    void Update()
    {
        if (onPause)
        {
            return;
        }
        if (!dead)
        {
            if (target != null)
            {
                if (!aSource.isPlaying)
                {
                    aSource.PlayOneShot(AudioManager.Instance.BurningSound);
                }
                // while running the path is fixed.
                // a better option would be to follow with another coroutine this one
                // <- i was just lazy dude.
                if (!isDashing)
                {
                    agent.SetDestination(target.position);
                }

                // The dash is started here without checking isDashing, so DashCd must stay longer
                // than the dash itself (40 or 80 steps of 0.05s, about 2 or 4 seconds).
                if (Time.time - lastDash > DashCd)
                {
                    BurningDash();
                    lastDash = Time.time;
                }

                if (Vector2.Distance(transform.position, target.position) < Range)
                {
                    if (Time.time - lastAttack > attackSpeed)
                    {
                        // knockback with damage
                        Vector3 dir = (target.position - transform.position).normalized;
                        knockBackAndDmg(dir);
                        lastAttack = Time.time;
                    }
                }
            }
        }
    }
    private void BurningDash()
    {
        // max distance
        Vector2 dir = (transform.position - GameManager.instance.Player.position).normalized;
        UnityEngine.AI.NavMeshHit hit;
        // NavMesh.Raycast stops at a navmesh edge, so hit.position is the 3-unit point or the edge
        // before it.
        UnityEngine.AI.NavMesh.Raycast(transform.position, (Vector2)transform.position + dir * 3, out hit, UnityEngine.AI.NavMesh.AllAreas);
        // double the speed
        agent.speed *= 2;
        // go to location
        agent.SetDestination(hit.position);
        // set is dashing to true, so it stays stuck to the point
        // and doesnt do update repathing
        isDashing = true;
        // start the coroutine
        lastCoroutine = StartCoroutine(dashed());
    }
    private IEnumerator dashed()
    {
        spinAnim.SetTrigger("StartSpin");
        bool mover = false;
        // Each step spawns one area; with dashTime 10 that is 40 areas over about 2 seconds, with
        // the boss value 20 it is 80 over about 4.
        for (int i = 0; i < dashTime * 4; i++)
        {
            Vector3 pos = transform.position;
            mover = !mover;
            // Every other step the area aims at a random point 1 unit away and is shrunk to 0.2
            // scale (0.3 for a boss after the 1.5 boost); the other steps aim at where the enemy
            // stood before the wait.
            if (mover)
            {
                // find the random location to lead the fire spin
                pos = RandomCirclePos(1, transform.position);
            }
            // wait time between fire groups
            yield return new WaitForSeconds(.05f);
            burningArea.Add(Instantiate(BurningAreaPf, EnemyManager.Instance.EnemyProjectilesContainer).AddComponent<BurningArea>());// instantiate out side projectiles zone
            if (isBoss)
            {
                burningArea[burningArea.Count - 1].transform.localScale = burningArea[burningArea.Count - 1].transform.localScale * 1.5f;
            }
            if (mover)
            {
                burningArea[burningArea.Count - 1].transform.localScale = burningArea[burningArea.Count - 1].transform.localScale * .2f;
            }
            burningArea[burningArea.Count - 1].transform.position = transform.position;
            // now set boss fires, can multiply by 2
            burningArea[burningArea.Count - 1].setDamage(dmg, pos, this);
        }
        spinAnim.SetTrigger("EndSpin");
        // Restores the speed doubled in BurningDash and lets Update repath again.
        agent.speed = startSpeed;
        agent.isStopped = false;
        isDashing = false;
    }
    Vector3 RandomCirclePos(float range, Vector2 startingPos)
    {
        // Random.value spans 0 to 1, so ang spans 0 to 360 degrees before conversion to radians.
        float ang = Random.value * 360;
        Vector2 pos;
        pos.x = startingPos.x + range * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = startingPos.y + range * Mathf.Cos(ang * Mathf.Deg2Rad);
        return pos;
    }
    private void knockBackAndDmg(Vector2 dir)
    {
        // Example: dmg 30 at dungeon level 3 gives 7; any result of zero or less is raised to 1.
        int knockDmg = dmg - EnemyManager.Instance.getDungeonLvL() - 20;
        if (knockDmg <= 0)
        {
            knockDmg = 1;
        }
        target.gameObject.GetComponent<IDamageable>().takeDamage(knockDmg, -1, thisHealthBar);
        // dir points toward the target, so this pushes the enemy itself back away from it.
        agent.velocity = -dir * 10;
    }
}
class BurningArea : MonoBehaviour
{
    SpinningFireEnemy holdingEnemy;

    float startingTime;
    float timeSinceStarted;
    float timeItShouldTake;
    Coroutine lastRoutine;
    Vector3 targetPos;
    bool active;
    int damage;
    private void Awake()
    {
        // The int overload of Random.Range excludes the maximum, so the lifetime is 2, 3 or 4
        // seconds.
        int time = Random.Range(2, 5);
        lastRoutine = StartCoroutine(destroyThisDelay(time));
    }
    public void setDamage(int damage, Vector3 targetPos, SpinningFireEnemy holdingEnemy)
    {
        this.holdingEnemy = holdingEnemy;
        this.damage = damage;
        this.targetPos = targetPos;
    }
    public void PauseThis()
    {
        active = false;
        StopCoroutine(lastRoutine);
        // updates time it takes
        timeItShouldTake -= startingTime + timeSinceStarted;
    }
    public void ContinueThis()
    {
        active = true;
        // uses the new time it takes measure
        lastRoutine = StartCoroutine(destroyThisDelay(timeItShouldTake));
    }
    /// <summary>
    /// Also called by ContinueThis with the remaining time, which resets the start time and elapsed
    /// counter for the next pause.
    /// </summary>
    private IEnumerator destroyThisDelay(float time)
    {
        active = true;
        timeSinceStarted = 0;
        startingTime = Time.time;
        timeItShouldTake = startingTime + time;
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    void Update()
    {
        if (active)
        {
            // the area chases to the target position during it time.
            if (Vector2.Distance(transform.position, targetPos) > .01)
            {
                transform.position = Vector2.MoveTowards(transform.position, targetPos, Time.deltaTime * .5f);
            }
            // Counts only while active, so paused time is not subtracted from the remaining
            // lifetime.
            timeSinceStarted += Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // IS IT A COLLISION COMING FOR THE PLAYER? :O
        if (col.gameObject.tag == "Player")
        {
            // Areas touched while paused deal no damage.
            if (active)
            {
                // Hit player
                col.gameObject.GetComponent<IDamageable>().takeDamage(damage, -1, holdingEnemy.thisHealthBar);
            }
        }
    }
}
