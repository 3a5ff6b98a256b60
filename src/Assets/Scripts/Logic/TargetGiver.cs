/*
 * Gives an enemy a trigger circle with a radius of 0.65 that follows it each frame. When the
 * player enters, it wakes the enemy and its group, sets the target and applies the enchant. It
 * destroys itself after that or once the enemy is dead.
 */
using Unity.VisualScripting;
using UnityEngine;

internal class TargetGiver : MonoBehaviour
{
    Enemy _enemy;
    CircleCollider2D circle;
    bool isStarted;
    public void StartTargetGiver(Enemy enemy)
    {
        isStarted = true;
        // The Ignore Raycast layer keeps this helper trigger out of raycast queries.
        gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        _enemy = enemy;
        circle = transform.AddComponent<CircleCollider2D>();
        circle.isTrigger =true;
        circle.radius = 0.65f;
    }
    void Update()
    {
        if (_enemy == null)
            return;
        transform.position = _enemy.transform.position;
        if (_enemy.isDead())
        {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (!isStarted)
            return;
        if (col.tag == "Player")
        {
            // Must come before SetTarget, because CheckBossAndGroup returns early once the target
            // is already set.
            _enemy.CheckBossAndGroup(col.transform);
            _enemy.SetTarget(col.transform);
            _enemy.EnchantThisEnemy();
            Destroy(gameObject);
        }
    }

}
