using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

/// <summary>
/// Chases the player, fires a web every webSpeed seconds and hits in melee. A boss spider also
/// warps next to the player whenever any web hits the player.
/// </summary>
public class SpiderEnemy : Enemy, IEnemy
{
    [SerializeField] Transform webPf;
    float webSpeed;
    float lastWeb;
    Web flyingWeb;

    void Start()
    {
        speed = .1f;
        webSpeed = 4;
        // Starting at -webSpeed lets the first web fire right away.
        lastWeb = -webSpeed;
        if (isBoss)
        {
            // hitPlayer is static, so a web fired by any spider warps every boss spider.
            Web.hitPlayer += RandomNavSphereWarp;
            ChangeToBoss();
        }
    }

    public override void ChangeToBoss()
    {
        transform.localScale = Vector3.one;
        // Start calls this after setting speed, so a boss moves at 0.2.
        speed *= 2;
        base.ChangeToBoss();
    }
    void Update()
    {
        if (checkUpdateStop())
        {
            return;
        }
        agent.SetDestination(target.position);

        if (Time.time - lastWeb > webSpeed)
        {
            FireWeb();
            lastWeb = Time.time;
        }

        if (Vector2.Distance(transform.position, target.position) < Range)
        {
            if (Time.time - lastAttack > attackSpeed)
            {
                // IS IT A COLLISION COMING FOR THE PLAYER? :O
                // Since we have the interface, even if we dont know what game object is touching our attack. IF it has that interface, it means it can take damage. So its going to get to take damage.
                aSource.PlayOneShot(AudioManager.Instance.EnemyWebShoot);
                target.gameObject.GetComponent<IDamageable>().takeDamage(dmg, -1, thisHealthBar);
                lastAttack = Time.time;
            }
        }
    }

    public void RandomNavSphereWarp()
    {
        // Only bosses subscribe, but the check also covers direct calls.
        if (!isBoss)
        {
            return;
        }
        UnityEngine.AI.NavMeshHit navHit;

        // Picks a navmesh point within 1 unit of the player.
        UnityEngine.AI.NavMesh.SamplePosition(Random.insideUnitSphere * 1 + target.position, out navHit, 1f, -1);
        agent.Warp(navHit.position);
    }

    private void FireWeb()
    {
        // The web is a child of the spider, so destroying the spider destroys its webs.
        Web web = Instantiate(webPf, transform).AddComponent<Web>();
        web.initWeb(target);
        flyingWeb = web;
    }
    private void OnDestroy()
    {
        Web.hitPlayer -= RandomNavSphereWarp;
    }
}


class Web : MonoBehaviour
{
    Vector2 dir;
    public bool isActive { set; get; }
    public delegate void OnHitPlayer();
    public static event OnHitPlayer hitPlayer;

    private void Pause()
    {
        isActive = false;
    }
    private void Continue()
    {
        isActive = true;
    }
    void Awake()
    {
        // init tic togglable.
        isActive = false;
        InOptionsModeManager.continued += Continue;
        InOptionsModeManager.paused += Pause;
    }
    public void initWeb(Transform target)
    {
        // SET THE END POINT

        dir = target.position;
        isActive = true;
    }

    void Update()
    {
        if (!isActive)
        {
            return;
        }
        // The first coroutine started in range destroys the web 2 s later.
        if (Vector2.Distance(transform.position, dir) < 0.1f)
        {
            // start decaying
            StartCoroutine(decaying());
        }

        // slower web is, dificulter to dodge is.
        transform.position = Vector2.MoveTowards(transform.position, dir, 2 * Time.deltaTime);
    }

    IEnumerator decaying()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // IS IT A COLLISION COMING FOR THE ENEMY COLLISION? :O
        if (col.tag == "CollisionPet")
        {
            Destroy(gameObject);
        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        // IS IT A COLLISION COMING FOR THE ENEMY COLLISION? :O
        if (col.gameObject.tag == "CollisionPet")
        {
            Destroy(gameObject);
        }
        // IS IT A COLLISION COMING FOR THE PLAYER? :O
        if (col.gameObject.tag == "Player")
        {
            // the new event of web hiting player
            hitPlayer?.Invoke();
            // Player is... stuck :O
            col.gameObject.GetComponent<PlayerStats>().StunPlayer(2);
            Destroy(gameObject);
        }
    }
    private void OnDestroy()
    {
        // Static events would otherwise call back into a destroyed web.
        InOptionsModeManager.continued -= Continue;
        InOptionsModeManager.paused -= Pause;
    }
}
