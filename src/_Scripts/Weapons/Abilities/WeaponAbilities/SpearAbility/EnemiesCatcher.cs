/*
 * Sits on the spear catcher object and collects every non-player damageable it touches, stunning
 * its parent. Each frame, caught enemies are warped onto the navmesh just ahead of the catcher. A
 * collider tagged Collision or StopsSpear raises hitAwall and destroys it. Whatever destroys it,
 * OnDestroy raises onAllHit, then damages and cleanses each caught target.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class EnemiesCatcher : MonoBehaviour
{

    public delegate void OnHitAll();
    public static event OnHitAll onAllHit;

    private List<Transform> enemiesCaught = new List<Transform>();

    private void Update()
    {
        //  Just when spear moves (we move it out) we check too for enemies to push forward
        float yAdd = 0;
        foreach (Transform t in enemiesCaught)
        {
            if (t == null) { continue; }
            if (t.parent.GetComponent<Enemy>() == null) { continue; }
            // Each following enemy sits 0.05 units lower: the first at 0.34 units along the
            // catcher's up axis, the third 0.10 below that. Skipped entries don't add to the
            // offset.
            t.parent.GetComponent<Enemy>().agent.Warp(GetNavMesh.instance().
            getNearestNavMesh(transform.position + (transform.up * 0.34f) -  (Vector3.up * yAdd)));
            yAdd += 0.05f;
        }
    }

    void OnDestroy()
    {
        DamageAll();
    }

    private void DamageAll()
    {
        // Listeners of onAllHit run before any caught target takes damage.
        onAllHit?.Invoke();
        Transform player = GameManager.instance.Player;
        // A copy is iterated, and targets destroyed since capture are skipped.
        foreach (Transform t in new List<Transform>(enemiesCaught))
        {
            if (t == null) { continue; }
            t.GetComponent<IDamageable>().takeDamage(player.GetComponent<PlayerStats>().getDmg(), -2, player.GetComponent<IDamageable>());
            if (t.parent.GetComponent<IStunable>() != null)
            {
                t.parent.GetComponent<IStunable>().CleanseEntity();
            }
        }
    }

    public delegate void OnHitWall();
    public static event OnHitWall hitAwall;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.GetComponent<IDamageable>() != null)
        {
            if (!col.gameObject.GetComponent<IDamageable>().isPlayer())
            {
                enemiesCaught.Add(col.transform);
                if (col.transform.parent.GetComponent<IStunable>() != null)
                {
                    col.transform.parent.GetComponent<IStunable>().StunEntity();
                }
            }
        }
        string col_tag = col.tag;
        if (col_tag == "Collision" || col_tag == "StopsSpear")
        {
            hitAwall?.Invoke();
            Destroy(gameObject);
        }
    }
}
