/*
 * A tool swing that lands one hit on a Resource of the matching kind. While the left mouse button
 * is held, the inventory is closed and GameManager.getShootLock() returns true, a swing starts at
 * most once every two seconds. The Hit coroutine opens a 0.3 s window during which Update collects
 * overlapping contacts and remembers a Resource whose kind matches. When the window ends, that
 * resource receives GetsHit.
 */
using System.Collections;
using UnityEngine;

public class Tool : MonoBehaviour, IWeapon
{
    public float lastAttack;
    float attackSpeed = 2;
    bool canHit;

    [SerializeField] int which;

    Animator anim;
    Collider2D col;

    [SerializeField] ContactFilter2D filter;
    /// <summary>
    /// A fixed buffer of ten; contacts beyond ten are not returned.
    /// </summary>
    BoxCollider2D[] hits = new BoxCollider2D[10];
    Resource hit;

    private void Awake()
    {
        filter.useTriggers = true;
        col = GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
    }
    public void ChangeLastAttack(float LastAttack) { lastAttack = LastAttack; }
    public float GetLastAttack() { return lastAttack; }
    public void DestroyThisComponent()
    {
        Destroy(this);
    }
    void Update()
    {
        // e.g. with lastAttack 10.0 the next swing can start only once Time.time passes 12.0.
        if (Input.GetKey(KeyCode.Mouse0) && !GameManager.instance.UiInventory.inventory.opened && Time.time - lastAttack > attackSpeed && GameManager.instance.getShootLock())
        {
            StartCoroutine(Hit());
            lastAttack = Time.time;
        }

        if (!canHit) { return; }
        // The buffer is cleared after the loop so entries from earlier frames are not read again.
        col.GetContacts(filter, hits);

        foreach (BoxCollider2D temp in hits)
        {
            if (temp == null) { continue; }
            if (temp.GetComponent<Resource>() == null) { continue; }

            Resource resource = temp.GetComponent<Resource>();
            if (resource.getWhich() == which)
            {

                hit = resource;
                // Stops polling in later frames; within this frame a later matching contact can
                // still replace hit.
                canHit = false;

            }
        }

        for (int i = 0; i < hits.Length; i++)
        {
            hits[i] = null;
        }


    }

    IEnumerator Hit()
    {
        canHit = true;
        anim.SetTrigger("Hit");

        yield return new WaitForSeconds(.3f);
        canHit = false;
        if (hit != null) { hit.GetsHit(which); }
        hit = null;
    }
}
