/*
 * Creates a stomp zone that damages the player every 0.5 seconds while they stand inside, starting
 * one second after it appears. It removes itself after 3 seconds of unpaused time. Trigger enter
 * and exit events keep track of whether the player is inside, and the pause flag from
 * InOptionsModeManager freezes both damage and the lifetime countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class Stomper : MonoBehaviour, IPausable
{
    private Collider2D thisCol;
    private Enemy holdingEnemy;
    private float lastAttack;
    private float attackSpeed = 0.5f;

    public int dmg { get; set; }
    private IDamageable target;
    private bool starter;
    private bool onPause;

    public void setStomp(int dmg)
    {
        this.dmg = dmg;
    }

    private void Awake()
    {
        InOptionsModeManager.paused += OnPause;
        InOptionsModeManager.continued += OnContinue;
        thisCol = transform.GetComponent<CircleCollider2D>();
        thisCol.enabled = true;
        starter = false;
        StartCoroutine(start());
        StartCoroutine(colAc(3));

    }


    /// <summary>
    /// The one-second delay gives the player time to leave the marked area before any damage.
    /// </summary>
    private IEnumerator start()
    {
        yield return new WaitForSeconds(1f);
        starter = true;
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            target = col.gameObject.GetComponent<IDamageable>();
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            target = null;
        }
    }
    private void Update()
    {
        if (!starter || onPause) return;
        // lastAttack starts at 0, so once starter is set the first hit lands on the next frame the
        // player is inside. Later hits are at least 0.5 seconds apart even when the player is
        // outside.
        if (Time.time - lastAttack > attackSpeed)
        {
            if (target != null)
            {
                // The caller argument is null, so the damage is not credited to any enemy.
                target.takeDamage(dmg, -1, null);
            }
            lastAttack = Time.time;
        }
    }

    /// <summary>
    /// A countdown in 0.1-second ticks that skips subtracting while paused. Starting from 3, about
    /// 30 unpaused ticks bring it below 0.01, and that is when the object is destroyed.
    /// </summary>
    private IEnumerator colAc(float time)
    {
        float nextTime = time;
        if (!onPause)
            nextTime -= 0.1f;
        if (time < 0.01f)
            Destroy(gameObject);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(colAc(nextTime));
    }

    public void OnPause()
    {
        onPause = true;
    }
    public void OnContinue()
    {
        onPause = false;
    }
    private void OnDestroy()
    {
        InOptionsModeManager.paused -= OnPause;
        InOptionsModeManager.continued -= OnContinue;
    }
}
