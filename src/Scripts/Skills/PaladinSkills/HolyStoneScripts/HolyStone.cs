/*
 * Placed stone that runs one behaviour per StoneType and then expires. The Type setter resets
 * visuals and tick rate, applies the new type's sprite, animation or shield, and restarts a
 * lifetime timer. Update ticks every tickCD seconds over the IDamageable objects tracked by the
 * trigger callbacks. Depending on the type, a tick damages and heals, pushes back, or fires
 * projectiles. After 5 seconds the stone falls back to Idle, and 5 seconds later it raises
 * destroyed and removes itself. PaladinManager tracks live stones through the static spawned and
 * destroyed events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class HolyStone : MonoBehaviour
{
    private Animator _animator;

    private SpriteRenderer _spriteRenderer;

    private float tickCD = 1.2f;

    private float lastTick;

    private int damage;

    private StoneType _thisType;

    private Coroutine lastRoutine;

    /// <summary>
    /// Non-player IDamageables inside the trigger, each held once; the player is only flagged
    /// through playerIsHere.
    /// </summary>
    List<IDamageable> toDamage = new List<IDamageable>();

    private bool playerIsHere;

    private Transform Shield;

    #region Events

    public delegate void OnDestroyHolyStone(HolyStone stone);
    public static event OnDestroyHolyStone destroyed;

    public delegate void SpawnedHolyStone(HolyStone stone);
    public static event SpawnedHolyStone spawned;

    #endregion

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
    }

    #region Types of Stone Enum

    public enum StoneType
    {
        Idle,
        Pulsating,
        Knockbacking,
        Shooting,
        Shield,
    };

    #endregion

    #region Change Stone Type

    /// <summary>
    /// Setting any non-idle type restarts the stone's life, so a stone switched by PaladinManager
    /// gets a fresh 5 seconds of acting.
    /// </summary>
    internal StoneType Type
    {
        get { return _thisType; }
        set
        {
            ResetAll(false); // Needs to be on the first line for everything to work || Resets the Holystone

            _thisType = value;

            // Shooting has no case here: it keeps the default sprite and the 1.2 tick, and acts
            // only in Update.
            switch (_thisType)
            {
                case StoneType.Idle:
                    // Returns before ResetTimer because ResetAll(true) sets Idle from inside
                    // stoneDelay. Restarting the timer there would stop that routine, and the
                    // stone would loop without ever reaching its removal.
                    return;

                case StoneType.Pulsating:
                    _animator.enabled = true;
                    _animator.SetBool("Pulsating", true);
                    break;

                case StoneType.Knockbacking:
                    tickCD = 0.2f;
                    _spriteRenderer.sprite = SkillsAssets.Instance.KnockBackHolyStone;
                    break;

                case StoneType.Shield:
                    BuildShield();
                    _spriteRenderer.sprite = SkillsAssets.Instance.ShieldHolyStone;
                    break;
            }

            ResetTimer();
        }
    }
    #endregion

    /// <summary>
    /// With PutInIdle true it also sets Type to Idle. That setter calls this method again with
    /// false and then stops at the Idle case.
    /// </summary>
    private void ResetAll(bool PutInIdle)
    {
        tickCD = 1.2f;

        _animator.SetBool("Pulsating", false);
        _animator.enabled = false;

        if (Shield != null)
            Destroy(Shield.gameObject);

        _spriteRenderer.sprite = SkillsAssets.Instance.HolyStone;

        if (PutInIdle)
            this.Type = StoneType.Idle;
    }

    /// <summary>
    /// Damage is stored before Type so the first ticks already use it. spawned fires after the type
    /// is set, so PaladinManager records the final type.
    /// </summary>
    public void StartStone(int dmg, StoneType type)
    {
        damage = dmg;
        Type = type;

        // Calling Events
        spawned?.Invoke(this);
    }


    private void ResetTimer()
    {
        if (lastRoutine != null)
            StopCoroutine(lastRoutine);

        lastRoutine = StartCoroutine(stoneDelay());
    }

    /// <summary>
    /// Timeline from the last non-idle type change: a stone set at 10 s goes idle at 15 s and is
    /// destroyed at 20 s.
    /// </summary>
    IEnumerator stoneDelay()
    {
        yield return new WaitForSeconds(5);
        ResetAll(true);
        yield return new WaitForSeconds(5);

        destroyed?.Invoke(this);

        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<IDamageable>() != null)
        {
            IDamageable toDmg = other.gameObject.GetComponent<IDamageable>();

            if (toDmg.isPlayer())
            {
                playerIsHere = true;
                return;
            }

            if (!toDamage.Contains(toDmg))
            {
                toDamage.Add(toDmg);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<IDamageable>() != null)
        {
            IDamageable toDmg = other.gameObject.GetComponent<IDamageable>();

            if (toDmg.isPlayer())
            {
                playerIsHere = false;
                return;
            }

            if (toDamage.Contains(toDmg))
            {
                toDamage.Remove(toDmg);
            }
        }
    }

    private void Update()
    {
        // lastTick starts at 0, so a fresh stone usually acts on its first frame. With tickCD 0.2,
        // a knockback stone pushes about five times a second.
        if (Time.time - lastTick > tickCD)
        {
            switch (Type)
            {
                case StoneType.Pulsating:
                    // Iterates a copy, since changing toDamage during a foreach over it would
                    // throw.
                    List<IDamageable> pulseTargets = new List<IDamageable>(toDamage);

                    foreach (var t in pulseTargets)
                    {
                        t.takeDamage(damage, -2, null);
                    }

                    // A player inside the trigger is healed by the same amount the enemies take.
                    if (playerIsHere)
                        GameManager.instance.playerStats.GetComponent<PlayerStats>().PlayerHeal(damage);

                    break;

                case StoneType.Knockbacking:
                    List<IDamageable> knockbackTargets = new List<IDamageable>(toDamage);

                    foreach (var t in knockbackTargets)
                    {
                        t.takeKnockBack(this.transform.position, 2);
                    }

                    break;

                case StoneType.Shooting:
                    Shoot();
                    break;
            }
            lastTick = Time.time;
        }
    }

    void BuildShield()
    {
        Shield = Instantiate(SkillsAssets.Instance.HolyStoneShieldPf, this.transform);
    }

    void Shoot()
    {
        // The int overload of Range excludes the upper bound, so each tick fires 4 to 7
        // projectiles.
        int repeatTime = UnityEngine.Random.Range(4, 8);

        for (int i = 0; i < repeatTime; i++)
        {
            HolyProjectile thisProjectile = Instantiate(SkillsAssets.Instance.HolyStoneProjectilePF, this.transform).AddComponent<HolyProjectile>();

            Vector2 random = UnityEngine.Random.insideUnitCircle;

            // Each target is a random point within one unit of the stone, and projectiles are
            // children of the stone.
            thisProjectile.SetTarget(damage, random + (Vector2)this.transform.position);
        }
    }
}
