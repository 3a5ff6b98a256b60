/*
 * Plays red light, green light. During green, the enemy wanders for a set time. Then "RED LIGHT!"
 * is shown, and 0.2 seconds later the options menu is locked for 4 seconds and three chains of
 * stomps spread out from the enemy. A boss also damages the target whenever any key is held during
 * red, at most once per attackSpeed. The GreenRed coroutine restarts itself each cycle and stores
 * the newest run in lastCoroutine so Pause and Die can stop it. timeItShouldReach records when the
 * green phase should end, so Continue can resume with the green time still left.
 */
using System.Collections;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;
public class NoInputEnemy : Enemy, IEnemy
{
    private bool isActive;
    private int timer;
    private Coroutine lastCoroutine;
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Sprite RedSprite;
    private Sprite normalSprite;
    private int TimeBetweenMode;
    private bool isRedLight;
    /// <summary>
    /// Tracks whether this enemy currently holds the options lock, so Die only releases a lock it
    /// took.
    /// </summary>
    private bool lockedOptionsS;
    private float startingTime;
    private float timeItShouldReach;
    private bool oneAttack;
    private InOptionsModeManager optionsMode;

    public override void SetTarget(Transform target)
    {
        base.SetTarget(target);
        agent.ResetPath();
    }

    private void Start()
    {
        // Starting lastAttack at minus attackSpeed leaves the boss key-press damage ready on the
        // first red phase.
        attackSpeed = 0.4f;
        lastAttack = -attackSpeed;
        optionsMode = InOptionsModeManager.Instance;
        spriteRenderer = transform.GetChild(1).GetComponent<SpriteRenderer>();
        normalSprite = spriteRenderer.sprite;
        TimeBetweenMode = 6;
        if (isBoss) ChangeToBoss();
    }

    public override void ChangeToBoss()
    {
        attackSpeed = 0.2f;
        transform.localScale = Vector3.one;
        // A boss with TimeBetweenMode 4 always gets a 3-second green phase, because
        // Random.Range(3, 4) over integers can only return 3.
        TimeBetweenMode = 4;
        base.ChangeToBoss();
    }

    public override void Die(bool killedByPlayer)
    {
        base.Die(killedByPlayer);
        if (lastCoroutine != null)
            StopCoroutine(lastCoroutine);
        if (agent.isOnNavMesh)
            agent.ResetPath();
        isRedLight = false;
        // Releases the options lock if death comes during a red phase, because the coroutine that
        // would unlock it has just been stopped.
        if (lockedOptionsS)
            optionsMode.LockOptions(false);
        TextFeedback.Instance.InitFeedback(0, "GREEN LIGHT!", this.gameObject, false, false, Color.green);
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        NavMeshHit hit;

        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out hit, dist, layermask);

        return hit.position;
    }

    private void Update()
    {
        // This runs before the pause check so the green deadline moves back by each paused frame.
        // Continue can then resume with the same remaining green time.
        if (onPause)
        {
            timeItShouldReach += Time.deltaTime;
        }

        if (checkUpdateStop()) return;

        // The first unpaused Update starts the cycle with a 3-second green phase.
        if (!isActive)
        {
            isActive = true;
            lastCoroutine = StartCoroutine(GreenRed(3));
        }

        if (isRedLight)
        {
            // oneAttack is set once per red phase, so three stomp chains start exactly once, each
            // from a point returned by GetNavMesh for radius 1 around the enemy.
            if (oneAttack)
            {
                StartCoroutine(stompAttackAnim(GetNavMesh.instance().getOuterCircleNavMesh(transform.position, 1f), 2));
                StartCoroutine(stompAttackAnim(GetNavMesh.instance().getOuterCircleNavMesh(transform.position, 1f), 2));
                StartCoroutine(stompAttackAnim(GetNavMesh.instance().getOuterCircleNavMesh(transform.position, 1f), 2));
                oneAttack = false;
            }
            if (Input.anyKey && isBoss && Time.time - lastAttack > attackSpeed)
            {
                target.gameObject.GetComponent<IDamageable>().takeDamage(dmg, -1, thisHealthBar);
                lastAttack = Time.time;
            }
        }
    }

    /// <summary>
    /// Each call waits 0.5 seconds, places a stomp, and then while howMuch is above zero starts
    /// three more calls around that stomp with howMuch minus one. One chain starting at 2 makes 1 +
    /// 3 + 9 = 13 stomps over 1.5 seconds, so the three chains per red phase make 39. A paused call
    /// waits again without placing anything.
    /// </summary>
    private IEnumerator stompAttackAnim(Vector3 pos, int howMuch)
    {
        yield return new WaitForSeconds(0.5f);
        if (onPause)
        {
            StartCoroutine(stompAttackAnim(pos, howMuch));
            yield break;
        }

        SpawnStomp(pos);
        if (howMuch > 0)
        {
            StartCoroutine(stompAttackAnim(GetNavMesh.instance().getOuterCircleNavMesh(pos, 1f), howMuch - 1));
            StartCoroutine(stompAttackAnim(GetNavMesh.instance().getOuterCircleNavMesh(pos, 1f), howMuch - 1));
            StartCoroutine(stompAttackAnim(GetNavMesh.instance().getOuterCircleNavMesh(pos, 1f), howMuch - 1));
        }
    }

    public void SpawnStomp(Vector3 pos)
    {
        var stomper = Instantiate(EntitiesAssets.instance.NoInputStompPf, EnemyManager.Instance.EnemyProjectilesContainer);
        Stomper stomp = stomper.AddComponent<Stomper>();
        stomp.setStomp(dmg);
        stomp.transform.position = pos;
    }

    /// <summary>
    /// Only the cycle stored in lastCoroutine is stopped. Stomp chains keep themselves waiting
    /// through their own onPause checks.
    /// </summary>
    public override void Pause()
    {
        base.Pause();
        if (lastCoroutine == null) return;
        startingTime = Time.time;
        StopCoroutine(lastCoroutine);
    }

    public override void Continue()
    {
        base.Continue();
        if (isActive)
        {
            // The time left until the green phase should end, floored at zero. After a pause the
            // cycle always restarts from green, even if the pause began during red.
            float tempTime = timeItShouldReach - Time.time;
            if (tempTime < 0)
                tempTime = 0;
            lastCoroutine = StartCoroutine(GreenRed(tempTime));
        }

    }

    private IEnumerator GreenRed(float time)
    {
        timeItShouldReach = Time.time + time;
        agent.SetDestination(RandomNavSphere(this.transform.position, 0.9f, -1));
        isRedLight = false;
        TextFeedback.Instance.InitFeedback(0, "GREEN LIGHT!", this.gameObject, false, false, Color.green);
        spriteRenderer.sprite = normalSprite;
        yield return new WaitForSeconds(time);
        TextFeedback.Instance.InitFeedback(0, "RED LIGHT!", this.gameObject, false, false, Color.red);
        yield return new WaitForSeconds(0.2f);
        lockedOptionsS = true;
        optionsMode.LockOptions(true);
        agent.ResetPath();
        oneAttack = true;
        isRedLight = true;
        spriteRenderer.sprite = RedSprite;
        yield return new WaitForSeconds(4);
        optionsMode.LockOptions(false);
        lockedOptionsS = false;
        // Integer Random.Range(3, TimeBetweenMode) gives 3 to 5 seconds of green for a normal
        // enemy.
        float nextTime = Random.Range(3, TimeBetweenMode);
        lastCoroutine = StartCoroutine(GreenRed(nextTime));

    }

}
