/*
 * Drops a comet onto a target point. SetComet places it 1.2 units above the target, shifted 0.12
 * units toward the player's side, and Update moves it in. Speed starts at 0.5 and becomes 0.8
 * within 0.5 units. The collider is enabled within 0.05 units. Within 0.01 units the comet and its
 * target circle are destroyed. Non-player damageables it hits take 50 plus the player's ability
 * power.
 */
using Unity.VisualScripting;
using UnityEngine;

internal class Comet : MonoBehaviour
{

    public Vector3 targetPos;
    private Transform targetCircle;
    private bool halfWay;
    private bool thirdWay;
    private float speed = 0.5f;
    public void SetComet(Vector3 targetPos, Transform targetCircle)
    {
        this.targetCircle = targetCircle;
        this.targetPos = targetPos;
        transform.position = targetPos + (Vector3.up * 1.2f);

        if (GameManager.instance.Player.position.x > (targetPos).x)
        {
            transform.position += Vector3.right * 0.12f;
        }
        else
        {
            transform.position += Vector3.left * 0.12f;

        }

    }

    private void Update()
    {
        // halfWay is set once, so the 0.3 boost applies a single time: 0.5 becomes 0.8, never 1.1.
        if (Vector2.Distance(transform.position, targetPos) <= 0.5f && !halfWay)
        {
            halfWay = true;
            speed += 0.3f;
        }
        // Enabling the collider only here confines the damage to the last 0.05 units of the fall.
        if (Vector2.Distance(transform.position, targetPos) <= 0.05f && !thirdWay)
        {
            gameObject.GetComponent<Collider2D>().enabled = true;
            thirdWay = true;
        }

        if (Vector2.Distance(transform.position, targetPos) <= 0.01f)
        {
            Destroy(targetCircle.gameObject);
            Destroy(gameObject);
        }
        transform.position = Vector2.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.GetComponent<IDamageable>() != null)
        {
            IDamageable enemyDamagable = col.gameObject.GetComponent<IDamageable>();
            if (!enemyDamagable.isPlayer())
            {
                Transform player = GameManager.instance.Player;
                enemyDamagable.takeDamage(50 + player.GetComponent<PlayerStats>().GetAbilityPower(), -2, player.GetComponent<IDamageable>());
            }
        }
    }

}
