/*
 * Each frame while its box collider is enabled, collects up to 10 overlapping colliders into a
 * reused buffer and passes each to OnCollide, which subclasses override.
 */
using UnityEngine;

public class Collidable : MonoBehaviour
{
    private ContactFilter2D filter;
    private BoxCollider2D boxCollider;
    private BoxCollider2D[] hits = new BoxCollider2D[10];

    protected virtual void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    protected virtual void Update()
    {
        if (!boxCollider.enabled)
            return;
        else
        {
            boxCollider.OverlapCollider(filter, hits);

            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i] == null)
                    continue;

                OnCollide(hits[i]);
            }
            // The overlap query writes only the slots it fills, so leftover entries would
            // otherwise be reported again next frame.
            CleanHits();
        }
    }

    protected virtual void OnCollide(Collider2D coll) { }

    private void CleanHits()
    {
        for (int i = 0; i < hits.Length; i++)
        {
            hits[i] = null;
        }
    }
}
