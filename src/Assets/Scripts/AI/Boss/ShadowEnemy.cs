using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Dashes at the player on a timer. As a boss it also spawns ShadowCopy objects on every dash, and
/// those dash at the player on their own.
/// </summary>
public class ShadowEnemy : Enemy, IEnemy
{
    [SerializeField] private Transform shadowPf;
    private List<Transform> shadows = new List<Transform>();

    #region private algorithm vars
    private BoxCollider2D col;
    private bool isDashing;
    private Vector3 dashPoint;
    private Coroutine lastCoroutine;
    private float startingTime;
    private float timeItShouldReach;
    #endregion

    #region PauseDash vars
    /// <summary>
    /// used to save time remain when paused.
    /// </summary>
    private float timeRemain;
    private SpriteRenderer sprite;
    private BoxCollider2D agentCol;
    #endregion

    void Start()
    {
        agentCol = transform.GetChild(0).GetComponent<BoxCollider2D>();
        sprite = transform.GetChild(1).GetComponent<SpriteRenderer>();
        col = GetComponent<BoxCollider2D>();
        attackSpeed = 5f;
        if (isBoss)
        {
            ChangeToBoss();
        }
    }

    /// <summary>
    /// The list holds only the shadows from the latest call, and Die destroys only those. The loop
    /// bound is drawn again on every pass, so there are always at least two shadows and never more
    /// than four.
    /// </summary>
    public void SpawnShadows()
    {
        // clear list in case we killed some
        shadows.Clear();
        // spwan a random amount of shadows
        for (int i = 0; i < Random.Range(2, 5); i++)
        {
            // spawn the shadow, cause it doesnt exist in the scene by now.
            shadows.Add(Instantiate(shadowPf, EnemyManager.Instance.EnemyProjectilesContainer));// instantiate out side projectiles zone
            // add copy component
            shadows[i].AddComponent<ShadowCopy>();
            // set the copy with specific settings.
            shadows[i].GetComponent<ShadowCopy>().SetShadow(dmg, target);
        }
    }

    /// <summary>
    /// The first dash comes about 1.4 s after the player is seen. Update needs more than
    /// attackSpeed seconds to pass since lastAttack, and lastAttack is set attackSpeed - 1.4 s in
    /// the past.
    /// </summary>
    public override void SetTarget(Transform target)
    {
        SetEnemySeen();
        // instantly dash when player is seen.
        lastAttack = Time.time - attackSpeed + 1.4f;
        this.target = target;
        if (isBoss)
        {
            // The boss bonus is added on every call, so repeated calls stack the damage and health
            // gains.
            dmg += 5;
            Startinghealth += EnemyManager.Instance.getDungeonLvL();
        }
    }

    void Update()
    {
        if (isDashing && !onPause)
        {
            // Pause sets startingTime to Time.time, and it does not advance while paused. Continue
            // then measures the remaining dash time from the moment of the pause.
            startingTime += Time.deltaTime;
        }
        if (checkUpdateStop())
        {
            return;
        }
        if (isDashing)
        {
            // dashPoint is a direction of length 1.5, so the dash runs at a fixed 1.5 units/s. The
            // heading was taken at dash start and is reapplied every frame.
            agent.velocity = dashPoint;
        }
        // deal dmg and knockback to player within time intervals
        if (Time.time - lastAttack > attackSpeed)
        {
            // dash and block agent for X time
            dashAttack();
            if (isBoss)
            {
                SpawnShadows();
            }
            // The integer overload returns 4 or 5, so the next dash comes 4 or 5 s later.
            attackSpeed = Random.Range(4, 6);
            lastAttack = Time.time;
        }
    }
    public override void Pause()
    {
        base.Pause();
        // This holds the time elapsed since the last dash. Continue subtracts it from the new
        // Time.time, so the cooldown resumes where it stopped.
        timeRemain = Time.time - lastAttack;
        if (lastCoroutine != null)
        {
            startingTime = Time.time;
            // isDashing stays true here, so Continue knows it must restart the dash.
            StopCoroutine(lastCoroutine);
            agentCol.enabled = true;
            sprite.sprite = EntitiesAssets.instance.normalShadowSprite;
            col.enabled = false;
        }
    }
    public override void Continue()
    {
        // recover last stop time
        lastAttack = Time.time - timeRemain;
        base.Continue();
        if (!isDashing)
        {
            return;
        }
        // start dash again with remain time
        float time = timeItShouldReach - startingTime;
        // An overdue dash restarts with zero wait and ends on the next frame.
        if(time < 0)
        {
            time = 0;
        }
        lastCoroutine = StartCoroutine(dash(time));
    }

    private void dashAttack()
    {
        // calculate dirs
        Vector3 dir = (target.position - transform.position).normalized;
        // calculate end dash position
        float distanceNeeded = (target.position - transform.position).magnitude;
        Ray2D ray = new Ray2D(transform.position, dir);
        // GetPoint at the full distance lands on the target, so temp is the same unit vector as
        // dir. For example, a target 3 units to the right gives dashPoint (1.5, 0, 0).
        Vector3 temp = ((Vector3)ray.GetPoint(distanceNeeded) - transform.position).normalized;
        dashPoint = temp * 1.5f;
        // start dash coroutine
        lastCoroutine = StartCoroutine(dash(.8f));
    }
    public override void Die(bool killedByPlayer)
    {
        // Iterate over a copy. Shadows destroy themselves after their dash, so entries can already
        // be null.
        foreach (Transform shadow in new List<Transform>(shadows))
        {
            if (shadow != null)
            {
                Destroy(shadow.gameObject);
            }
        }
        base.Die(killedByPlayer);
    }

    private IEnumerator dash(float timeRemaining)
    {
        // disable enemy
        agentCol.enabled = false;
        // During the dash the agent collider is off and this trigger collider is on.
        col.enabled = true;
        // dash
        isDashing = true;
        timeItShouldReach = Time.time + timeRemaining;
        // change sprite texture (they must be in index 1)
        Sprite tmp = sprite.sprite;
        sprite.sprite = EntitiesAssets.instance.BlurredShadowSprite;
        yield return new WaitForSeconds(timeRemaining);
        // dash gone
        agentCol.enabled = true;
        isDashing = false;
        // set sprite back to normal
        sprite.sprite = tmp;
        col.enabled = false;
        // The dash ends with a jump to a navmesh point within 1 unit of the player.
        agent.Warp(RandomNavSphere(target.position, 1f, -1));
    }
    /// <summary>
    /// layermask -1 accepts every navmesh area. insideUnitSphere also offsets z before the point is
    /// snapped to the navmesh within dist.
    /// </summary>
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        UnityEngine.AI.NavMeshHit navHit;

        UnityEngine.AI.NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out navHit, dist, layermask);

        return navHit.position;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // 1
        //does enemy dies?
        if (isDead())
        {
            return;
        }

        // 2
        // IS IT A COLLISION COMING FOR THE PLAYER? :O
        if (col.tag == "Player")
        {
            // Since we have the interface, even if we dont know what game object is touching our attack. IF it has that interface, it means it can take damage. So its going to get to take damage.
            col.GetComponent<IDamageable>().takeDamage(dmg, -1, thisHealthBar);
        }
    }
}

// copies of shadow enemy so he can dash with more balance.
class ShadowCopy : MonoBehaviour
{
    float lastAttack;
    float health;
    float dmg;
    bool isDashing = false;
    BoxCollider2D col;
    private SpriteRenderer sprite;
    Vector3 dashPoint;
    Transform target;
    private void Awake()
    {
        col = GetComponent<BoxCollider2D>();
        // The copy stays harmless until its dash turns the collider on.
        col.enabled = false;
        sprite = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Picks a point inside a circle of this radius around the player, snapped to the navmesh
    /// within the same radius.
    /// </summary>
    private Vector3 RandomPointOnCircleEdge(float radius)
    {
        // sometimes navmesh warps sprite too
        UnityEngine.AI.NavMeshHit navHit;

        UnityEngine.AI.NavMesh.SamplePosition((Vector3)(Random.insideUnitCircle * radius) + GameManager.instance.Player.position, out navHit, radius, -1);

        return navHit.position;
    }
    public void SetShadow(float dmg, Transform target)
    {
        this.target = target;
        this.dmg = dmg;
        transform.position = GameManager.instance.Player.position;
        transform.position = RandomPointOnCircleEdge(1.2f);
        StartCoroutine(startDash());
    }
    private IEnumerator startDash()
    {
        // The integer overload waits 1 to 5 whole seconds before the only dash.
        yield return new WaitForSeconds(Random.Range(1, 6));
        dashAttack();
    }
    void Update()
    {
        if (isDashing)
        {
            transform.position = Vector2.MoveTowards(transform.position, dashPoint, Time.deltaTime * 1.5f);
        }
    }

    private void dashAttack()
    {
        // calculate dirs
        Vector3 dir = (target.position - transform.position).normalized;
        // calculate end dash position
        float distanceNeeded = (target.position - transform.position).magnitude;
        Ray2D ray = new Ray2D(transform.position, dir);
        // The end point lies 2 units beyond the target. At 1.5 units/s for 0.8 s the copy covers
        // only 1.2 units, so it never stops at the end point.
        dashPoint = ray.GetPoint(distanceNeeded + 2);
        StartCoroutine(dash(.8f));
    }
    private IEnumerator dash(float timeRemaining)
    {
        // dash
        isDashing = true;
        col.enabled = true;
        sprite.sprite = EntitiesAssets.instance.BlurredShadowSprite;
        // Each copy dashes once and is then destroyed.
        yield return new WaitForSeconds(timeRemaining);
        // dash gone
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // IS IT A COLLISION COMING FOR THE PLAYER? :O
        if (col.tag == "Player")
        {
            // Since we have the interface, even if we dont know what game object is touching our attack. IF it has that interface, it means it can take damage. So its going to get to take damage.
            col.GetComponent<IDamageable>().takeDamage(dmg, -1, null);
        }
    }
}
