/*
 * A spinning damage area that hits each non-player damageable at most once per 0.2 second tick.
 * animationS clears the hit list, nudges the collider, waits 0.2 seconds and restarts itself with
 * 0.2 less remaining. From 2 seconds this runs about ten ticks before the value reaches zero and
 * the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;


internal class Whirl : MonoBehaviour
{
    /// <summary>
    /// Cleared at the start of every tick, so a target standing inside takes damage again every 0.2
    /// seconds.
    /// </summary>
    List<IDamageable> damagedOnThisTick = new List<IDamageable>();
    private float _animationTimer = 2f;
    private Collider2D thisCol;
    private void Start()
    {
        thisCol = GetComponent<Collider2D>();
        StartCoroutine(animationS(_animationTimer));
    }
    IEnumerator animationS(float animationTimer)
    {
        damagedOnThisTick.Clear();
        // Shifting the offset and back leaves it unchanged; the change refreshes the collider so
        // OnTriggerStay2D reports for the new tick.
        TriggerShake();

        yield return new WaitForSeconds(0.2f);

        if (animationTimer <= 0)
        {
            Destroy(gameObject);
        }
        StartCoroutine(animationS(animationTimer - 0.2f));
    }

    private void TriggerShake()
    {
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.GetComponent<IDamageable>() != null)
        {
            IDamageable enemyDamagable = col.GetComponent<IDamageable>();
            if (enemyDamagable.isPlayer()) { return; }
            if (!damagedOnThisTick.Contains(enemyDamagable))
            {
                enemyDamagable.takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(false), -2,
                GameManager.instance.Player.GetComponent<IDamageable>());
                damagedOnThisTick.Add((enemyDamagable));
            }
        }
    }
}
