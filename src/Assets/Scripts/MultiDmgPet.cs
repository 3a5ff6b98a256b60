/*
 * Moves a pet to the fifth pet slot and fires an area attack at each non-player damageable that
 * enters its trigger. Shooting disables the pet's collider, and a coroutine re-enables it 2 s
 * later, limiting attacks to one per cooldown. Each attack is a prefab whose first child gets an
 * AoeProjectile. That component plays an Attack animation and damages every non-player damageable
 * it touches while active. It destroys the whole prefab when the animation ends, the target
 * disappears or the game pauses.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class MultiDmgPet : MonoBehaviour
{
    List<Transform> target = new List<Transform>();
    private Transform myPosition;
    private float lastAttack;
    private int attackSpeed;
    private AudioSource aSource;
    private Transform player;
    private PlayerStats playerStats;
    private UnityEngine.AI.NavMeshAgent agent;
    Collider2D colliderS;
    private Vector2 lastPos;
    private bool antiBug;
    private void Awake()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        colliderS = GetComponent<Collider2D>();
        agent.speed = .5f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
        attackSpeed = 5;
        lastAttack = -attackSpeed;
    }
    void Start()
    {
        antiBug = true;
        myPosition = GameManager.instance.petsPositions[4];
        aSource = GetComponent<AudioSource>();
        player = GameManager.instance.Player;
        playerStats = player.GetComponent<PlayerStats>();
        lastPos = myPosition.position;
        agent.Warp(player.position);
        agent.SetDestination(myPosition.position);
    }
    void shoot(Transform enemy)
    {
        // The prefab is parented to the player and placed at the pet.
        Transform projectile = Instantiate(WeaponEquipAssets.Instance.AoePetProjectilePF, player);
        projectile.name = "*MultiDmgPetProjectile";
        projectile.transform.position = transform.position;

        AoeProjectile proj = projectile.GetChild(0).AddComponent<AoeProjectile>();

        proj.StartAttack(enemy);

        // The prefab is turned on the z axis to face the enemy; an enemy offset by (1, 1) gives
        // atan2(1, 1) = 45 degrees.
        Vector3 diff = enemy.position - projectile.transform.position;
        diff.z = 0;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        projectile.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
    }
    private IEnumerator coolDown()
    {
        yield return new WaitForSeconds(2);
        // Re-enabling the collider ends the cooldown, after which an enemy can trigger a new shot.
        colliderS.enabled = true;
    }
    void Update()
    {
        // Same follow rule as the other pets: snap back when over 2 units from the slot, and
        // re-target only after reaching the last destination.
        if (Vector2.Distance(transform.position, myPosition.position) > 2)
        {
            agent.Warp(myPosition.position);
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
            return;
        }
        if (Vector2.Distance(transform.position, lastPos) <= .05f)
        {
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(!antiBug)
        {
            return;
        }
        if (col.gameObject.GetComponent<IDamageable>() != null && col.gameObject.GetComponent<IDamageable>() != player.GetComponent<IDamageable>())
        {
            shoot(col.transform);
            // Disabling the collider stops further trigger calls until coolDown turns it back on.
            colliderS.enabled = false;
            StartCoroutine(coolDown());
        }
    }
}
internal class AoeProjectile : MonoBehaviour
{
    Transform target;
    Animator anim;
    /// <summary>
    /// Seconds the attack stays active before the prefab is removed.
    /// </summary>
    const float animTime = .43f;
    bool isActive;
    void Paused()
    {
        // The component sits on a child, so destroying the parent removes the whole attack prefab.
        Destroy(transform.parent.gameObject);
    }
    void Update()
    {
        if (!isActive)
        {
            return;
        }

        // A target destroyed mid-attack ends the attack early.
        if (target == null)
        {
            Destroy(transform.parent.gameObject);
        }
    } 
    public void StartAttack(Transform target)
    {
        this.target = target;
        StartCoroutine(animationS());
    }
    private void Awake()
    {
        // Paired with the unsubscribe in OnDestroy so the static event stops calling this attack
        // once it is destroyed.
        InOptionsModeManager.paused += Paused;
        anim = GetComponent<Animator>();
    }
    private IEnumerator animationS()
    {
        isActive = true;

        anim.SetTrigger("Attack");

        yield return new WaitForSeconds(animTime);

        Destroy(transform.parent.gameObject);
    }
    private void OnDestroy()
    {
        InOptionsModeManager.paused -= Paused;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (!isActive)
        {
            return;
        }
        // Every non-player damageable in the area is hit, not only the aimed target, each for the
        // player's pet damage.
        if (col.GetComponent<IDamageable>()!= null && col.GetComponent<IDamageable>().isPlayer() == false)
        {
            col.GetComponent<IDamageable>().takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getPetDamage(), (int)DebuffTypes.None,null);
        }
    }
}
