/*
 * Spawns stun root areas near the player at random intervals and keeps them in a list so it can
 * pause, resume and clean them up. The first spawn happens on the first unpaused Update, and each
 * later interval is 1.5 to 3 seconds. Each spawn instantiates the prefab under the enemy
 * projectiles container, adds a StunRootArea and moves it to a nav mesh point near the player.
 * InOptionsModeManager events stop spawning and are passed on to each living area, and OnDestroy
 * destroys the areas still alive.
 */
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;

public class StunRootEnchant : MonoBehaviour
{
    [SerializeField] Transform AreaToStunSnarePf;
    List<StunRootArea> stunRootAreas = new List<StunRootArea>();
    float SpawnRate;
    float LastSpawned;

    bool paused;

    void Awake()
    {
        paused = false;
        SpawnRate = 0.5f;
        LastSpawned = -SpawnRate;
        InOptionsModeManager.paused += OnPause;
        InOptionsModeManager.continued += OnContinue;
    }

    void OnDestroy()
    {
        InOptionsModeManager.paused -= OnPause;
        InOptionsModeManager.continued -= OnContinue;
        foreach (var tile in stunRootAreas)
        {
            // Areas that destroyed themselves stay in the list as null entries and are skipped.
            if (tile == null) continue;
            Destroy(tile.gameObject);
        }

    }

    void OnPause() {
        paused = true;
        foreach (var tile in stunRootAreas) {
            if (tile == null) continue;
            tile.PauseThis();
        }
    }

    void OnContinue() {
        paused = false;
        foreach (var tile in stunRootAreas) {
            if (tile == null) continue;
            tile.ContinueThis();
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (paused) return;

        if (Time.time - LastSpawned > SpawnRate)
        {
            SpawnStunRootArea();
            // This is the float overload, so any value from 1.5 to 3 seconds can come up.
            SpawnRate = Random.Range(1.5f, 3);
            LastSpawned = Time.time;
        }
    }

    void SpawnStunRootArea()
    {
        Transform area = Instantiate(AreaToStunSnarePf, EnemyManager.Instance.EnemyProjectilesContainer);
        stunRootAreas.Add(area.gameObject.AddComponent<StunRootArea>());
        Vector3 startingPos = stunRootAreas[stunRootAreas.Count - 1].transform.position;
        Vector3 SpotInNavMesh = Vector3.zero;

        // Resamples until the point is at least 0.1 units from where the prefab was instantiated.
        do
        {
            SpotInNavMesh = RandomNavSphere(GameManager.instance.Player.position, 0.4f, -1);
        } while (Vector2.Distance(SpotInNavMesh, startingPos) < 0.1f);

        if (stunRootAreas[stunRootAreas.Count - 1] == null) return;
        stunRootAreas[stunRootAreas.Count - 1].transform.position = SpotInNavMesh;
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        NavMeshHit navHit;
        // Projects a random point within dist of origin onto the nav mesh. A layermask of -1
        // allows every area.
        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out navHit, dist, layermask);
        return navHit.position;
    }
}
