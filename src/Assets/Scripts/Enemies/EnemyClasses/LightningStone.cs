/*
 * Slides a stone toward a fixed point at 0.4 units per second for just over 6 seconds of unpaused
 * time, damaging the player on contact. Near the start of each of its first six seconds it spawns
 * one Lightning spark, aimed at a random NavMesh point within 3 units. The stone owns its sparks
 * and destroys any still alive when it is destroyed.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;

internal class LightningStone : MonoBehaviour
{
    private float dmg;
    private bool isPaused;

    private Vector3 target;
    private float activeTime;
    private Transform lightningPf;
    private List<Transform> LightningList = new List<Transform>();

    private LightningGolemEnemy holdingEnemy;

    private void Awake()
    {
        InOptionsModeManager.continued += OnContinue;
        InOptionsModeManager.paused += OnPause;
    }

    public void SetTarget(Vector3 target, Transform lightningPf, float dmg, LightningGolemEnemy holdingEnemy)
    {
        this.holdingEnemy = holdingEnemy;
        this.dmg = dmg;
        this.activeTime = 0;
        this.lightningPf = lightningPf;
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
        if (isPaused) return;

        // Each case is a 0.15-second window after whole seconds 0 to 5, and the count check allows
        // only one spawn per window. For example, in the window after 2 seconds, two sparks exist,
        // so 2 <= 2 spawns a third, and on the next frame 3 <= 2 is false. If a window is missed,
        // the count stays low and the next window spawns extra sparks to catch up.
        switch (activeTime)
        {
            case > 0f and < 0.15f:
            case > 1f and < 1.15f:
            case > 2f and < 2.15f:
            case > 3f and < 3.15f:
            case > 4f and < 4.15f:
            case > 5f and < 5.15f:
                if (LightningList.Count <= (int)activeTime)
                    SpawnLightning();
                break;
        }

        if (activeTime > 6)
        {
            Destroy(gameObject);
        }

        activeTime += Time.deltaTime;
        transform.position = Vector2.MoveTowards(transform.position, target, Time.deltaTime * 0.4f);
    }
    /// <summary>
    /// Samples from a random point in a flat circle rather than a sphere, so the z offset is zero
    /// before sampling.
    /// </summary>
    public static Vector3 RandomNavSphere(Vector3 origin, float dist)
    {
        NavMeshHit hit;

        NavMesh.SamplePosition((Vector3)(Random.insideUnitCircle * dist) + origin, out hit, dist, -1);

        return hit.position;
    }

    private void SpawnLightning()
    {
        Transform lightning = Instantiate(lightningPf, EnemyManager.Instance.EnemyProjectilesContainer);
        LightningList.Add(lightning.AddComponent<Lightning>().transform);
        lightning.position = transform.position;
        lightning.GetComponent<Lightning>().SetTarget(RandomNavSphere(transform.position, 3f), dmg, holdingEnemy);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            col.GetComponent<IDamageable>().takeDamage(dmg, -1, holdingEnemy.thisHealthBar);
        }
    }

    /// <summary>
    /// Besides removing its sparks, the stone unsubscribes from the pause events so no handler
    /// stays registered on a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var item in new List<Transform>(LightningList))
        {
            if (item != null)
                Destroy(item.gameObject);
        }
        InOptionsModeManager.continued -= OnContinue;
        InOptionsModeManager.paused -= OnPause;
    }
}
