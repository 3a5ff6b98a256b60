/*
 * Keeps three damage bubbles near an enemy, replacing them on a loop, and defines the bubble that
 * hurts the player inside it. SetSpawner stores the damage and starts SpawnBubbles. Each round
 * clears the previous set, places three bubbles at random NavMesh points within 1 unit and waits 2
 * to 7 seconds before starting again. OnDestroy clears whatever set remains.
 */
using Unity.VisualScripting;
using UnityEngine;

class BubbleSpawner : MonoBehaviour
{
    DamageBubble[] Bubbles = new DamageBubble[3];
    bool paused;

    int dmg;

    public void SetSpawner(int dmg) 
    {
        this.dmg = dmg;
        StartCoroutine(SpawnBubbles());

    }

    System.Collections.IEnumerator SpawnBubbles() 
    {
        ClearBubbles();

        for (int i = 0; i < Bubbles.Length; i++)
        {
            // Bubbles go under the grandparent, not under this object, so they are not destroyed
            // with it and ClearBubbles must remove them.
            Bubbles[i] = Instantiate(EnemyEnchantedAssets.Instance.DamageBubble, transform.parent.parent).AddComponent<DamageBubble>();
            Bubbles[i].SetBubble(GetNavMesh.instance().getRandomNavMesh(transform.position, 1), dmg);
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 8));
        StartCoroutine(SpawnBubbles());
    }

    void ClearBubbles() 
    {
        for (int i = 0; i < Bubbles.Length; i++)
        {
            if (Bubbles[i] != null) 
            {
                Destroy(Bubbles[i].gameObject);
                Bubbles[i] = null;
            }
        }
    }

    private void OnDestroy()
    {
        ClearBubbles();
    }
}

class DamageBubble : MonoBehaviour 
{
    float tickCooldown = 0.5f;
    float lastTick;
    int dmg;
    IDamageable toDamage;

    public void SetBubble(Vector2 position, int dmg) 
    {
        this.dmg = dmg;

        transform.position = position;
    }

    private void Update()
    {
        // Every 0.5 seconds, damages the player inside with weapon code -1.
        if (Time.time - lastTick > tickCooldown) 
        {
            if (toDamage != null)
                toDamage.takeDamage(dmg, -1, null);
            
            lastTick = Time.time;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player") 
        {
            toDamage = col.GetComponent<IDamageable>();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Only forgets the target if the leaving collider is the one being damaged.
            if (toDamage == other.GetComponent<IDamageable>())
                toDamage = null;
        }
    }
}
