/*
 * Drives an enemy that jumps at its target on a random cooldown. Update calls JumpToTarget, which
 * starts the jump animations, turns the body collider into a trigger, shrinks the NavMeshAgent
 * radius and paths to the target. Meanwhile animationS places a damage circle at the target's
 * position and restores the collider and radius on landing. It also stuns the player for bosses
 * and later removes the circle. Die removes the circle and any third child before the base death
 * runs.
 */
using System.Collections;
using UnityEngine;

public class JumpingEnemy : Enemy, IEnemy
{
    [SerializeField] Transform JumpCirclePf;
    [SerializeField] int animTime;

    Transform lastCircle;
    Vector3 lastPos;

    Animator anim;
    Animator animCol;
    Animator animEnchant;

    private void Start()
    {
        anim = transform.GetChild(0).GetComponent<Animator>();
        animCol = transform.GetChild(1).GetComponent<Animator>();
        
        attackSpeed = UnityEngine.Random.Range(5, 8);
        // With lastAttack at 2 - attackSpeed, the first jump is due once Time.time passes 2
        // seconds; since Time.time counts from startup, an enemy created later jumps on its first
        // Update.
        lastAttack = -attackSpeed + 2;

        if(isBoss)
            ChangeToBoss();
    }

    public override void ChangeToBoss()
    {
        attackSpeed = UnityEngine.Random.Range(2, 4);
        lastAttack = -attackSpeed + 2;

        transform.localScale = Vector3.one;
        base.ChangeToBoss();
    }


    void Update()
    {
        if (checkUpdateStop())
            return;

        // The circle is created as a child of this enemy, so its position is reset to lastPos
        // every frame to keep it where the jump was aimed instead of following the enemy.
        if (lastCircle != null)
            lastCircle.transform.position = lastPos;

        if (Time.time - lastAttack > attackSpeed)
        {
            JumpToTarget();

            if (isBoss)
                attackSpeed = UnityEngine.Random.Range(2, 6);
            else
                attackSpeed = UnityEngine.Random.Range(5, 8);

            lastAttack = Time.time;
        }
    }

    public override void Die(bool killedByPlayer)
    {
        if (lastCircle != null)
            Destroy(lastCircle.gameObject);

        if (transform.childCount > 2) 
        {
            Destroy(transform.GetChild(2).gameObject);
        }

        base.Die(killedByPlayer);
    }

    private void JumpToTarget()
    {
        aSource.PlayOneShot(AudioManager.Instance.EnemyJumpSound);

        anim.SetTrigger("Jumping");
        animCol.SetTrigger("Jumping");
        anim.GetComponent<Collider2D>().isTrigger = true;

        if (transform.childCount > 2)
        {
            if(transform.GetChild(2).GetComponent<Animator>() != null) 
            {
                transform.GetChild(2).GetComponent<Animator>().SetTrigger("Jumping");
            }
        }
        



        StartCoroutine(animationS());

        // The radius stays tiny until animationS sets it back to 0.16 on landing.
        agent.radius = 0.009f;
        agent.SetDestination(target.position);
    }

    IEnumerator animationS()
    {
        lastPos = target.position; //for bleeding so it stays in position

        yield return new WaitForSeconds(1.1f); //This is the circle going small then jump

        lastCircle = Instantiate(JumpCirclePf, transform);
        lastCircle.gameObject.AddComponent<JumpCircle>().dmg = dmg;

        lastCircle.gameObject.GetComponent<JumpCircle>().setCircle(this);

        yield return new WaitForSeconds(0.4f); //actual jump

        anim.GetComponent<Collider2D>().isTrigger = false;

        agent.radius = 0.16f; //Bigger so it can be hit and takes dmg

        if (isBoss)
        {
            target.GetComponent<PlayerStats>().StunPlayer(1.5f);
        }

        // animTime is whole seconds the circle lingers after landing.
        yield return new WaitForSeconds(animTime);

        if (lastCircle != null)
            Destroy(lastCircle.gameObject);

    }
}
