/*
 * A fire trail that lives at most 5 seconds. Touching a collider tagged Collision or StopsSpear
 * raises the static hitAWall event with the trail's position and destroys the trail. Touching
 * anything with IDebuffable applies a debuff using the global timer and the player's current
 * damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class WhipFireTrail : MonoBehaviour
{
    Collider2D thisCol;

    public static event OnWallHit hitAWall;
    public delegate void OnWallHit(Vector2 origin);
    void Start()
    {
        thisCol = GetComponent<Collider2D>();
        StartCoroutine(timer());
        TriggerShake();
    }

    private void TriggerShake()
    {
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    private IEnumerator timer()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Both tags take the same path.
        switch (col.tag)
        {
            case "Collision":
                hitAWall?.Invoke(transform.position);
                Destroy(gameObject);
                break;
            case "StopsSpear":
                hitAWall?.Invoke(transform.position);
                Destroy(gameObject);
                break;
        }
        // This check still runs after a wall hit, because Destroy only takes effect after the
        // current frame's update.
        if (col.GetComponent<IDebuffable>() != null)
        {
            col.GetComponent<IDebuffable>()
            .SetDebuff(DebuffsManager.GlobalDebuffTimer, GameManager.instance.Player
            .GetComponent<PlayerStats>().getDmg(), 0);
        }
    }

}
