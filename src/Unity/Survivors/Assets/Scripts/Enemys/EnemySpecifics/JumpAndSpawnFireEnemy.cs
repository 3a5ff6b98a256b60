/*
 * An enchant that makes an enemy blink around the player and then lay four lines of fire spreading
 * outward. Every 5 seconds Update starts JumpToTarget, which moves the enemy to random NavMesh
 * points near the player every 0.1 seconds and then calls SpawnFire. SpawnFire places a centre
 * fire and starts four coroutines, one per direction, whose ids are their indexes in
 * CurrentRoutines. Each arm lays a fire every second, one 0.1 step further out. A fire touching a
 * wall raises the static hitAWall event with its id, and StopRoutine ends that arm.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

class JumpAndSpawnFireEnemy : MonoBehaviour, IPausable
{
    Enemy thisEnemy;
    int dmg;
    float lastJump;
    float jumpCooldown = 5;
    bool paused;

    const float StartingScale = 0.1f;
    const float Scaler = 0.1f;

    List<Coroutine> CurrentRoutines = new List<Coroutine>();

    IDamageable target;

    public void StartJumpEnemyEnchant(Enemy thisEnemy, int dmg, IDamageable target) 
    {
        this.thisEnemy = thisEnemy;
        this.dmg = dmg;
        this.target = target;
        Fire.hitAWall += StopRoutine;
    }

    private void Update()
    {
        if (paused)
            return;

        // lastJump starts at 0, so the first jump comes once Time.time passes 5 seconds. paused
        // only blocks new jumps; running coroutines continue.
        if (Time.time - lastJump > jumpCooldown) 
        {
            StartCoroutine(JumpToTarget());
            lastJump = Time.time;
        }
    }

    IEnumerator JumpToTarget() 
    {
        // The bound is drawn again on every check, so the number of blinks varies rather than
        // being one value from 8 to 49.
        for (int i = 0; i < Random.Range(8, 50); i++)
        {
            yield return new WaitForSeconds(0.1f);
            Vector3 randomPos = GetNavMesh.instance().getRandomNavMesh(GameManager.instance.Player.position, 1);
            thisEnemy.transform.position = randomPos;
        }

        SpawnFire();
    }

    private void SpawnFire() 
    {
        Vector3 startingPos = thisEnemy.transform.position;
        // CurrentRoutines grows by exactly four per call, so first is always a multiple of four,
        // and id % 4 in FireSpawning gives 0 up, 1 down, 2 right and 3 left.
        int first = CurrentRoutines.Count;

        //Create middle fire
        SpawnFireLine(-1, Vector3.zero, startingPos);

        //create up fire
        CurrentRoutines.Add(StartCoroutine(FireSpawning(first, Vector2.up * 0.1f, startingPos)));
        CurrentRoutines.Add(StartCoroutine(FireSpawning(first + 1, Vector2.down * 0.1f, startingPos)));
        CurrentRoutines.Add(StartCoroutine(FireSpawning(first + 2, Vector2.right * 0.1f, startingPos)));
        CurrentRoutines.Add(StartCoroutine(FireSpawning(first + 3, Vector2.left * 0.1f, startingPos)));
    }

    void StopRoutine(int i)
    {
        // Id -1 is the centre fire, which has no coroutine to stop.
        if (i == -1 || i >= CurrentRoutines.Count)
            return;

        if (CurrentRoutines[i] == null)
            return;

        StopCoroutine(CurrentRoutines[i]);
    }

    IEnumerator FireSpawning(int id, Vector2 dir, Vector3 startingPos)
    {
        yield return new WaitForSeconds(1);

        SpawnFireLine(id, dir, startingPos);

        Vector2 newDir = Vector2.zero;

        // The offset grows by 0.1 along the arm's axis: the up arm lays fires 0.1, 0.2, 0.3 above
        // the start, one second apart.
        switch (id % 4)
        {
            case 0:
                newDir = new Vector2(0, dir.y + 0.1f);
                break;

            case 1:
                newDir = new Vector2(0, dir.y - 0.1f);
                break;

            case 2:
                newDir = new Vector2(dir.x + 0.1f, 0);
                break;

            case 3:
                newDir = new Vector2(dir.x - 0.1f, 0);
                break;
        }

        // The slot is overwritten with the newest link so StopRoutine always stops the arm's
        // current coroutine.
        CurrentRoutines[id] = StartCoroutine(FireSpawning(id, newDir, startingPos));
    }

    void SpawnFireLine(int id, Vector3 dir, Vector3 startingPos) 
    {
        Fire newFire = Instantiate(EnemyEnchantedAssets.Instance.FireLine).AddComponent<Fire>();
        newFire.transform.position = startingPos + dir;
        newFire.SetFire(target, dmg, id, thisEnemy);
    }

    private void OnDestroy()
    {
        Fire.hitAWall -= StopRoutine;
    }

    public void OnPause()
    {
        paused = true;
    }

    public void OnContinue()
    {
        paused = false;
    }

    /// <summary>
    /// One fire segment; it deals damage only while the player is inside and removes itself once
    /// the owning enemy is gone.
    /// </summary>
    class Fire : MonoBehaviour
    {
        int dmg;
        float lastTick;
        float TickCd = 0.5f;
        int id;

        IDamageable target;
        Enemy thisEnemy;
        bool canDealDmg;


        public delegate void OnHitWall(int id);
        public static event OnHitWall hitAWall;

        public void SetFire(IDamageable target, int dmg, int id, Enemy thisEnemy)
        {
            this.target = target;
            this.dmg = dmg;
            this.id = id;
            this.thisEnemy = thisEnemy;
        }

        private void Update()
        {
            // A destroyed Unity object compares equal to null, so fires disappear with their
            // enemy.
            if (thisEnemy == null)
                Destroy(gameObject);

            if (!canDealDmg)
                return;

            if (Time.time - lastTick > TickCd) 
            {
                // Damage goes out with weapon code -1 and only when the target reports being the
                // player.
                if (target.isPlayer())
                    target.takeDamage(dmg, -1, null);
                lastTick = Time.time;
            }
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            string colTag = col.tag;

            // Touching an object tagged Collision or StopsSpear raises hitAWall with this fire's
            // id, which every subscribed spawner's StopRoutine receives; the fire itself stays.
            if (colTag == "Collision" || colTag == "StopsSpear")
                hitAWall?.Invoke(id);

            if (col.tag == "Player")
                canDealDmg = true;
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag == "Player")
                canDealDmg = false;
        }
    }
}
