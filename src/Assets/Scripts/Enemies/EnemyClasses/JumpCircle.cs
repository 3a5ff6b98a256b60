/*
 * Delays a circular damage area: its collider stays off for 0.4 seconds after spawning, then any
 * player touching it takes dmg. The hit is credited to the health bar of the JumpingEnemy passed
 * to setCircle.
 */
using System.Collections;
using UnityEngine;

internal class JumpCircle : MonoBehaviour
{
    private Collider2D col;
    private JumpingEnemy holdingEnemy;
    public int dmg { get; set; }

    /// <summary>
    /// Must be called before the collider turns on, because the trigger handler reads
    /// holdingEnemy.thisHealthBar for every player hit.
    /// </summary>
    public void setCircle(JumpingEnemy holdingEnemy)
    {
        this.holdingEnemy = holdingEnemy;
    }

    private void Awake()
    {
        col = transform.GetComponent<CircleCollider2D>();
        // Turning the collider off here means a player already standing in the circle gets no hit
        // until colAc re-enables it.
        col.enabled = false;
        StartCoroutine(colAc());

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<IDamageable>().takeDamage(dmg, -1, holdingEnemy.thisHealthBar);
        }
    }

    private IEnumerator colAc()
    {
        yield return new WaitForSeconds(0.4f);
        col.enabled = true;

    }
}
