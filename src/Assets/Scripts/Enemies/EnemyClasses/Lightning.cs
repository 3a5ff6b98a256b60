/*
 * Moves a spark toward a fixed point at 0.3 units per second and damages the player on contact.
 * The spark disappears when it touches a wall or after more than 4 seconds of unpaused time.
 * Pausing through InOptionsModeManager stops both its movement and its lifetime clock.
 */
using UnityEngine;

internal class Lightning : MonoBehaviour
{
    private float dmg;
    private bool isPaused;
    private Vector3 target;
    private float activeTime;

    private LightningGolemEnemy holdingEnemy;

    private void OnDestroy()
    {
        InOptionsModeManager.continued -= OnContinue;
        InOptionsModeManager.paused -= OnPause;
    }

    private void Awake()
    {
        InOptionsModeManager.continued += OnContinue;
        InOptionsModeManager.paused += OnPause;
    }

    /// <summary>
    /// LightningStone calls this right after spawning the spark. Until then the target is the zero
    /// vector and holdingEnemy is null.
    /// </summary>
    public void SetTarget(Vector3 target, float dmg, LightningGolemEnemy holdingEnemy)
    {
        this.holdingEnemy = holdingEnemy;
        this.dmg = dmg;
        this.activeTime = 0;
        this.target = target;
    }

    public void OnPause()
    {
        isPaused = true;
    }
    public void OnContinue()
    {
        isPaused = false;
    }
    private void Update()
    {
        // Returning here also freezes activeTime, so time spent paused does not count toward the
        // 4-second lifetime.
        if (isPaused) return;
        if (activeTime > 4)
        {
            Destroy(gameObject);
        }

        activeTime += Time.deltaTime;
        transform.position = Vector2.MoveTowards(transform.position, target, Time.deltaTime * 0.3f);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Collision" || col.tag == "CollisionPet")
        {
            Destroy(gameObject);
        }
        else if (col.tag == "Player")
        {
            col.GetComponent<IDamageable>().takeDamage(dmg, -1, holdingEnemy.thisHealthBar);
        }
    }
}
