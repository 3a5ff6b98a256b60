/*
 * Moves a projectile toward the position a target had when initNatureBlast was called, and it
 * damages the Player-tagged object it collides with. Near that point it destroys itself after 0.2
 * seconds, and hitting a CollisionPet-tagged object destroys it at once. Awake subscribes to the
 * InOptionsModeManager pause and continue events, which toggle isActive, and OnDestroy
 * unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class NatureBlast : MonoBehaviour
{
    public bool isActive { get; set; }
    Vector2 dir;
    float dmg;
    IDamageable damageThis;

    void Pause()
    {
        isActive = false;
    }
    void Continue()
    {
        isActive = true;
    }

    private void Awake()
    {
        // Stays inactive until initNatureBlast supplies a destination.
        isActive = false;
        InOptionsModeManager.continued += Continue;
        InOptionsModeManager.paused += Pause;
    }

    public void initNatureBlast(Transform target, float dmg, IDamageable damageThis)
    {
        this.damageThis = damageThis;
        this.dmg = dmg;
        // Only the position at this moment is stored, so the shot does not follow a moving target.
        dir = target.position;
        isActive = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isActive) return;
        if (Vector2.Distance(transform.position, dir) < 0.1f) StartCoroutine(decaying());
        // Speed is 2 world units per second.
        transform.position = Vector2.MoveTowards(transform.position, dir, 2 * Time.deltaTime);
    }

    IEnumerator decaying()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "CollisionPet") Destroy(gameObject);
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<IDamageable>().takeDamage(dmg, -1, damageThis);
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        InOptionsModeManager.continued -= Continue;
        InOptionsModeManager.paused -= Pause;
    }
}
