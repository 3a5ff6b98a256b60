/*
 * Controls a druid enemy that cycles between three forms: a human form that fires NatureBlast
 * projectiles while repositioning around the target, a wolf form that chases and bites, and a bear
 * form that triggers BearSmash areas. Each form has its own cooldown slot, and the inherited
 * attackSpeed/lastAttack pair is reused as the timer for switching to a random different form. As
 * a boss it also spawns a separate wolf and bear BearWolf minion in SetTarget and stays immortal
 * until both are destroyed. Die removes the tracked projectiles and minions before the base death
 * logic runs.
 */
using System.Collections.Generic;
using DefaultNamespace;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class DruideEnemy : Enemy, IEnemy
{
    [SerializeField] private Sprite WolfAppearence, BearAppearence, NormalAppearence;
    [SerializeField] private Transform SpawnWolf, SpawnBear, BearSmashPf, NatureBlast;
    private List<Transform> NatureBlasts = new List<Transform>();
    /// <summary>
    /// Indexed by whichForm (0 human, 1 wolf, 2 bear): these hold the per-form cooldowns and the
    /// time each form last attacked.
    /// </summary>
    private float[] attackSpeedInfo = new float[3];
    private float[] LastAttackInfo = new float[3];
    private SpriteRenderer spriteRend;
    Vector3 middleORoom = new Vector3(12.18f, 4.09f, 0);
    Vector3 startingPos;
    private int whichForm;

    private Transform wolf, bear;
    private float moveCd = 3;
    private const float wolfSpeed = 0.7f;
    private const float wolfAttackSpeed = 0.5f;
    private const float bearSpeed = 0.5f;
    private const float bearAttackSpeed = 3f;
    private const float humanSpeed = 0.4f;

    private bool isInvincible;
    private float lastMove;

    void Start()
    {
        // Speed 1 holds until the first form change, because ChangeForm is not called for the
        // starting human form.
        agent.speed = 1;
        attackSpeedInfo[0] = 1.5f;
        attackSpeedInfo[1] = wolfAttackSpeed;
        attackSpeedInfo[2] = bearAttackSpeed;
        whichForm = 0;
        spriteRend = transform.GetChild(1).GetComponent<SpriteRenderer>();
        // Here attackSpeed is the form-switch interval, not an attack cooldown. The first switch
        // comes 4 seconds after SetTarget sets lastAttack.
        attackSpeed = 4;
        if (isBoss) { ChangeToBoss(); }
    }

    public override void Die(bool killedByPlayer)
    {
        agent.isStopped = true;
        foreach (Transform t in new List<Transform>(NatureBlasts))
        {
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }

        if (wolf != null)
        {
            Destroy(wolf.gameObject);
        }

        if (bear != null)
        {
            Destroy(bear.gameObject);
        }

        base.Die(killedByPlayer);
    }

    public override void SetTarget(Transform target)
    {
        SetEnemySeen();
        startingPos = transform.position;
        lastAttack = Time.time;
        this.target = target;
        if (isBoss)
        {
            wolf = Instantiate(SpawnWolf, EnemyManager.Instance.EnemyProjectilesContainer);
            wolf.AddComponent<BearWolf>();
            // Minion stats come from the druid's own: the wolf gets half health and half damage,
            // the bear double of each, and both spawn at the druid's position.
            wolf.GetComponent<BearWolf>().SetEnemy(Startinghealth / 2, dmg / 2, 1, wolfAttackSpeed, wolfSpeed, target,
                BearSmashPf, transform.TransformPoint(Vector3.zero)); //Wolf

            bear = Instantiate(SpawnBear, EnemyManager.Instance.EnemyProjectilesContainer);
            bear.AddComponent<BearWolf>();
            bear.GetComponent<BearWolf>().SetEnemy(Startinghealth * 2, dmg * 2, 2, bearAttackSpeed, bearSpeed, target, 
                BearSmashPf, transform.TransformPoint(Vector3.zero)); //Bear
        }
    }

    public override void ChangeToBoss()
    {
        isInvincible = true;
        // ChangeImmortal is called again in Update once both minions are gone, ending the
        // invincibility set here.
        thisHealthBar.ChangeImmortal();
        base.ChangeToBoss();
    }

    // Update is called once per frame
    void Update()
    {
        if(checkUpdateStop()) {return;} //Stop update if in pause or dead
        switch (whichForm) //Change to human,wolf or bear to do their move
        {
            case 0:
                agent.isStopped = false; //Human Move TowardsPlayer

                // LastAttackInfo starts at zero, so the first blast fires once Time.time passes
                // 1.5 seconds.
                if (Time.time - LastAttackInfo[whichForm] > attackSpeedInfo[whichForm])
                {
                    natureBlast();
                    LastAttackInfo[whichForm] = Time.time;
                }

                if (Time.time - lastMove > moveCd)
                {
                    agent.SetDestination(GetNavMesh.instance().getOuterCircleNavMesh(target.position, Random.Range(0.5f,1.2f)));
                    // Integer Random.Range excludes the upper bound, so the next reposition waits
                    // 3 or 4 seconds.
                    moveCd = Random.Range(3,5);
                    lastMove = Time.time;
                }

                break;

            case 1:
                agent.isStopped = false; //Wolf Net
                agent.SetDestination(target.position);
                if (Vector2.Distance(transform.position, target.position) < 0.12f &&
                    Time.time - LastAttackInfo[whichForm] > attackSpeedInfo[whichForm])
                {
                    wolfAttack();
                    LastAttackInfo[whichForm] = Time.time;
                }

                break;
            case 2:
                //Bear
                agent.SetDestination(target.position);
                if (Vector2.Distance(transform.position, target.position) < 0.2f &&
                    Time.time - LastAttackInfo[whichForm] > attackSpeedInfo[whichForm])
                {
                    bearSmash();
                    LastAttackInfo[whichForm] = Time.time;
                }

                break;
        }

        if (Time.time - lastAttack > attackSpeed) //Change num(with function change form) depending on SpawnRate
        {
            List<int> setNumber = new List<int>{0,1,2};
            int i = 0;
            // Walks a copy so RemoveAt can shrink setNumber. Only one entry matches, so index i is
            // still valid when it is removed. For example, form 1 leaves {0, 2}, and affectIndex 0
            // or 1 picks human or bear, never the current form.
            foreach (int num in new List<int>(setNumber))
            {
                if (whichForm == num)
                {
                    setNumber.RemoveAt(i);
                }
                i++;
            }

            int affectIndex = Random.Range(0, 2);
            whichForm = setNumber[affectIndex];
            ChangeForm();
            // A random integer from 4 to 7 seconds until the next switch.
            attackSpeed = Random.Range(4, 8);
            lastAttack = Time.time;
        }
        // Destroyed minions compare equal to null in Unity, so this fires once both have died.
        if (isBoss && isInvincible&&wolf==null && bear == null)
        {
            thisHealthBar.ChangeImmortal();
            isInvincible = false;
        }
    }
    private void natureBlast()
    {
        NatureBlast nb = Instantiate(NatureBlast, EnemyManager.Instance.EnemyProjectilesContainer).AddComponent<NatureBlast>();
        NatureBlasts.Add(nb.transform);
        nb.initNatureBlast(target, dmg,thisHealthBar);
        nb.transform.position = transform.TransformPoint(Vector3.zero);
    }

    private void wolfAttack()
    {
        target.GetComponent<IDamageable>().takeDamage(dmg / 2, -1,thisHealthBar);
    }

    private void bearSmash()
    {
        agent.isStopped = true;
        Transform smash = Instantiate(BearSmashPf, EnemyManager.Instance.EnemyProjectilesContainer);
        smash.AddComponent<BearSmash>();
        smash.transform.position = transform.TransformPoint(Vector3.zero);
        smash.GetComponent<BearSmash>().setDamage(dmg * 2, agent,thisHealthBar);
    }

    private void ChangeForm()
    {
        switch (whichForm)
        {
            case 0:
                agent.speed = humanSpeed;
                spriteRend.sprite = NormalAppearence;
                break;
            case 1:
                agent.speed = wolfSpeed;
                spriteRend.sprite = WolfAppearence;
                break;
            case 2:
                agent.speed = bearSpeed;
                spriteRend.sprite = BearAppearence;
                break;
        }
    }
}
