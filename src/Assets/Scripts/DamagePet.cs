/*
 * Drives a pet that walks to the first pet slot beside the player and fires homing projectiles at
 * one enemy at a time. Trigger events pick the target, and Update fires at most once per
 * attackSpeed seconds while a target is set. Each shot is a PetProjectile that carries the target
 * and the player. The agent is snapped back to its slot whenever it drifts more than 2 units away.
 */
using Unity.VisualScripting;
using UnityEngine;

public class DamagePet : MonoBehaviour
{
    private Transform myPosition;
    private float lastAttack;
    private int attackSpeed;
    private AudioSource aSource;
    private Transform player;
    private Transform target;
    private PlayerStats playerStats;
    private UnityEngine.AI.NavMeshAgent agent;
    private void Awake()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        agent.speed = .8f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
        attackSpeed = 2;
        // Starting lastAttack at -attackSpeed lets the first shot fire as soon as Time.time is
        // above 0.
        lastAttack = -attackSpeed;
    }
    void Start()
    {
        myPosition = GameManager.instance.petsPositions[0];
        aSource = GetComponent<AudioSource>();
        player = GameManager.instance.Player;
        playerStats = player.GetComponent<PlayerStats>();
        agent.Warp(player.position);
        agent.SetDestination(myPosition.position);
    }
    void shoot()
    {
        // The projectile is parented to the player but placed at the pet's position.
        Transform projectile = Instantiate(WeaponEquipAssets.Instance.PetProjectilePF, player);
        projectile.name = "*PetProjectile";
        projectile.transform.position = transform.position;
        projectile.AddComponent<PetProjectile>().initProjectile(target,player);
    }
    void Update()
    {
        if (target != null)
        {
            // With attackSpeed 2 and a shot at 10 s, the next shot fires on the first frame after
            // 12 s.
            if (Time.time - attackSpeed > lastAttack)
            {
                aSource.PlayOneShot(AudioManager.Instance.DamagePetShootingSound, 10f);
                shoot();
                lastAttack = Time.time;
            }
        }
        if (Vector2.Distance(transform.position, myPosition.position) > 2)
        {
            agent.Warp(myPosition.position);
        }
        agent.SetDestination(myPosition.position);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Any damageable collider other than the player becomes the target and replaces an earlier
        // one.
        if(col.gameObject.GetComponent<IDamageable>() != null && col.gameObject.GetComponent<IDamageable>() != player.GetComponent<IDamageable>())
        {
            target = col.transform;
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        // Only the current target leaving clears it, so another enemy exiting does not stop the
        // attack.
        if (col.gameObject.GetComponent<IDamageable>() != null && col.gameObject.GetComponent<IDamageable>() != player.GetComponent<IDamageable>() && col.transform == target)
        {
            target = null;
        }
    }
}
