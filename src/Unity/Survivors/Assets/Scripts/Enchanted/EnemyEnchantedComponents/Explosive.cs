/*
 * A hidden blast area tied to an enemy. After setExplosive, Explode moves it to a position, shows
 * it and enables its trigger. One second later it damages the player if still inside, using the
 * enemy's damage at that moment, and destroys itself.
 */
using System.Collections;
using Unity.VisualScripting;
using UnityEngine;

class Explosive : MonoBehaviour
{
    SpriteRenderer _sprite;
    Enemy thisEnemy;
    Collider2D thisCol;

    IDamageable toDamage;

    public void setExplosive(Enemy thisEnemy) 
    {
        this.thisEnemy = thisEnemy;
    }

    public void Explode(Vector2 pos) 
    {
        transform.position = pos;
        StartCoroutine(ExplodeAnim());
    }

    private void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        thisCol = GetComponent<Collider2D>();

        // Stays invisible and without collision until Explode.
        thisCol.enabled = false;
        _sprite.enabled = false;
    }

    void TriggerShake()
    {
        // Moves the collider offset and straight back in one call, leaving it where it was.
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    IEnumerator ExplodeAnim() 
    {
        _sprite.enabled = true;
        thisCol.enabled = true;

        TriggerShake();

        yield return new WaitForSeconds(1);

        if (toDamage != null)
            toDamage.takeDamage(thisEnemy.getDmg(), -1, null);

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
            toDamage = col.GetComponent<IDamageable>();
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player") 
        {
            if (toDamage == other.GetComponent<IDamageable>())
                toDamage = null;
        }
    }
}
