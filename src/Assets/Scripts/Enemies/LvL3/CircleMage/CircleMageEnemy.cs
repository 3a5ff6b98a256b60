using System.Collections;
using System.Collections.Generic;
using DefaultNamespace;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Mage that fires a splitting fireball every 2–3 s and moves away from the player. As boss it also
/// drops a shrinking circle at the player, then walks near the player after 2 s.
/// </summary>
public class CircleMageEnemy : Enemy, IEnemy
{
    /// <summary>
    /// Every spawned fireball and circle. Destroyed entries stay in the list and compare equal to
    /// null.
    /// </summary>
    private List<Transform> ProjectilesForThisEnemyList = new List<Transform>();
    
    [SerializeField] private Sprite CircleWithHole;
    [SerializeField] private Transform FireBallPf;
    [SerializeField] private Transform CircleWithoutHole;

    private float LastCircleSpawned;
    private float CircleSpawnRate;
    private float startingTime; //For time left with pause
    private float timeItShouldReach;

    private Coroutine lastCoroutine; //Keep track of last coroutine 
    private bool isAnimating; //Is animating?

    private float timeRemain; //Time left for next attack

    private void Start()
    {
        CircleSpawnRate = 4f;
        if (isBoss)
        {
            ChangeToBoss();
        }
    }

    public override void SetTarget(Transform target)
    {
        SetEnemySeen();
        // The first attack comes about 1 s after being spotted: the 4 s rate minus this 3 s head
        // start.
        LastCircleSpawned = Time.time - 3;
        this.target = target;
    }

    private void Update()
    {
        //handle time 
        if (isAnimating && !onPause)
        {
            // Counts running animation time on the same clock that Pause resets to Time.time.
            startingTime += Time.deltaTime;
        }
        
        //Handle Pause & Boss
        if(checkUpdateStop()) {return;}

        if (Time.time-LastCircleSpawned > CircleSpawnRate)
        {
            Move();
            // Integer Range excludes the max, so the angle is 0..360 degrees.
            int angle = Random.Range(0, 361);
            ShootFireBall(angle);
            if (isBoss)
            {
                SpawnCircle(angle);
            }

            // Integer Range, so the next attack waits 2 or 3 s.
            CircleSpawnRate = Random.Range(2, 4);
            LastCircleSpawned = Time.time;
        }
    }
    
    //When continue from pause feature
    public override void Continue()
    {
        //Calculate last attack
        LastCircleSpawned = Time.time - timeRemain;
        base.Continue();

        //Call projectile continue feature
        foreach (Transform t in new List<Transform>(ProjectilesForThisEnemyList))
        {
            // Destroyed projectiles are skipped.
            if (t != null)
            {
                t.GetComponent<IPausable>().OnContinue();
            }
        }
        
        //if its not animating then no need to continue any other coroutine
        if (!isAnimating) {return;}

        //Calculate the time left for the time it should reach animation 
        float timeLeft = timeItShouldReach - startingTime;

        //Ensure time should be bigger or equal to zero only possible after a lot of pause & continue
        if (timeLeft < 0)
        {
            timeLeft = 0f;
        }

        //Continue the last coroutine
        lastCoroutine = StartCoroutine(Animation(timeLeft));
    }

    /// <summary>
    /// Projectiles are removed before base.Die so none outlive their owner.
    /// </summary>
    public override void Die(bool killedByPlayer)
    {
        //Call all the projectile to destroy
        foreach (Transform t in new List<Transform>(ProjectilesForThisEnemyList))
        {
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }
        base.Die(killedByPlayer);
    }

    /// <summary>
    /// Stores the time elapsed since the last attack. Continue subtracts it from the new Time.time
    /// so paused time does not count. Example: paused 1.5 s after an attack with a 3 s rate, the
    /// attack comes 1.5 s after resuming.
    /// </summary>
    public override void Pause()
    {
        base.Pause();
        
        //Set time remain
        timeRemain = Time.time - LastCircleSpawned;

        //Call projectile pause feature
        foreach (Transform t in new List<Transform>(ProjectilesForThisEnemyList))
        {
            if (t != null)
            {
                t.GetComponent<IPausable>().OnPause();
            }
        }
        //if is animating, stop the coroutine & tell us the time its stopped
        if (lastCoroutine != null)
        {
            startingTime = Time.time;
            StopCoroutine(lastCoroutine);
        }
    }

    //Shoot one fireball
    private void ShootFireBall(int angle)
    {
        // The fireball starts 0.2 units from the player along a random axis. It heads to the point
        // 1.2 units from the player at the given angle, so 90° aims 1.2 units above. The player's
        // position at spawn is passed as the room centre for the split.
        Transform FireBallTransform = Instantiate(FireBallPf, EnemyManager.Instance.EnemyProjectilesContainer);
        float angleInRadians = angle * (Mathf.PI / 180);
        Vector3 firstPos = target.position;
        Vector3 randomStart = Vector3.zero;
        switch (Random.Range(0, 4))
        {
            case 0:
                randomStart = Vector3.down;
                break;
            case 1:
                randomStart = Vector3.up;
                break;
            case 2:
                randomStart = Vector3.left;
                break;
            case 3:
                randomStart = Vector3.right;
                break;
        }

        FireBallTransform.position = firstPos + (randomStart * 0.2f);
        Vector2 endPos = new Vector2(Mathf.Cos(angleInRadians), Mathf.Sin(angleInRadians));
        FireBallTransform.AddComponent<FireBall>().SetTarget((Vector2)firstPos + endPos * 1.2f, dmg, 1, firstPos, thisHealthBar);
        ProjectilesForThisEnemyList.Add(FireBallTransform);
    }

    //Move to get away from player
    private void Move()
    {
        agent.SetDestination(GetNavMesh.instance().getOuterCircleNavMesh(transform.position, 1f));
    }

    //Spawn a circle in a new game object
    private void SpawnCircle(int angle)
    {
        Transform CircleTransform = Instantiate(CircleWithoutHole, EnemyManager.Instance.EnemyProjectilesContainer);
        CircleTransform.transform.position = target.position;
        // The circle is rotated by the same angle as the fireball.
        CircleTransform.eulerAngles = new Vector3(0, 0, angle);
        CircleFromEnemy cfe = CircleTransform.gameObject.AddComponent<CircleFromEnemy>();
        cfe.SetSprite(CircleWithHole, thisHealthBar);
        ProjectilesForThisEnemyList.Add(cfe.transform);
        // Matches the circle's 2 s hole delay. Continue restarts it with the remaining time.
        lastCoroutine = StartCoroutine(Animation(2));
    }

    //random position in a sphere , parameter : Position, Distance, Layer
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        // insideUnitSphere includes z. SamplePosition snaps the point to the NavMesh within dist.
        Vector3 randDirection = Random.insideUnitSphere * dist;

        randDirection += origin;

        NavMeshHit navHit;

        NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);

        return navHit.position;
    }
    
    //Coroutine animation of mage spawning circle
    IEnumerator Animation(float time)
    {
        //Set time it shouldreach for pause
        timeItShouldReach = Time.time + time;

        //Is animating so the enemy don't move for pause
        isAnimating = true;

        yield return new WaitForSeconds(time);
        // After the wait, the mage heads to a NavMesh point within 1 unit of the player.
        agent.SetDestination(RandomNavSphere(GameManager.instance.Player.position, 1f, 1));

        //End of animation
        isAnimating = false;
    }

}
