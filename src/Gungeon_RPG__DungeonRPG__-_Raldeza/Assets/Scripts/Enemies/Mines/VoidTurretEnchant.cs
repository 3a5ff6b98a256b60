/*
 * Places void turrets near the player at intervals and keeps them in a list for pausing, resuming
 * and cleanup. The first turret spawns on the first unpaused Update, and later intervals are 3 to
 * 4.5 seconds. Each spawn instantiates the prefab under the enemy projectiles container, adds a
 * VoidTurret and moves it to a nav mesh point near the player. It then hands the turret this
 * object's parent as its owning enemy. InOptionsModeManager events turn spawning off and on and
 * are passed on to each living turret, and OnDestroy destroys the turrets still alive.
 */
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;

public class VoidTurretEnchant : MonoBehaviour
{
    [SerializeField] Transform VoidTurretPf;
    List<VoidTurret> voidTurrets = new List<VoidTurret>();
    float SpawnRate;
    float LastSpawned;

    bool paused;

    Transform ThisEnemy;

    void Awake()
    {
        // The parent is used as the enemy. Turret projectiles destroy themselves on contact once
        // this reference is gone.
        ThisEnemy = transform.parent;

        paused = false;
        SpawnRate = 3;
        LastSpawned = -SpawnRate;
        InOptionsModeManager.paused += OnPause;
        InOptionsModeManager.continued += OnContinue;



    }

    void OnDestroy()
    {
        InOptionsModeManager.paused -= OnPause;
        InOptionsModeManager.continued -= OnContinue;
        foreach (var tile in voidTurrets)
        {
            if (tile == null) continue;
            Destroy(tile.gameObject);
        }

    }

    void OnPause()
    {
        paused = true;
        foreach (var tile in voidTurrets)
        {
            if (tile == null) continue;
            tile.PauseThis();
        }
    }

    void OnContinue()
    {
        paused = false;
        foreach (var tile in voidTurrets)
        {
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
            SpawnVoidTurret();
            // This is the float overload, so the next interval is anywhere from 3 to 4.5 seconds.
            SpawnRate = Random.Range(3, 4.5f);
            LastSpawned = Time.time;
        }
    }

    void SpawnVoidTurret()
    {
        Transform area = Instantiate(VoidTurretPf, EnemyManager.Instance.EnemyProjectilesContainer);
        voidTurrets.Add(area.gameObject.AddComponent<VoidTurret>());
        Vector3 startingPos = voidTurrets[voidTurrets.Count - 1].transform.position;
        Vector3 SpotInNavMesh = Vector3.zero;

        // Retries until the sampled point is at least 0.25 units from the turret's instantiated
        // position.
        do
        {
            // If paused, the spawn ends here, leaving the new turret at its instantiated position
            // and without SetEnemy.
            if (paused) return;

            SpotInNavMesh = RandomNavSphere(GameManager.instance.Player.position, 0.5f, -1);
        } while (Vector2.Distance(SpotInNavMesh, startingPos) < 0.25f);

        voidTurrets[voidTurrets.Count - 1].transform.position = SpotInNavMesh;

        voidTurrets[voidTurrets.Count - 1].SetEnemy(ThisEnemy);
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        NavMeshHit navHit;
        // Samples a point within dist of the player onto the nav mesh, and a mask of -1 accepts
        // every area.
        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out navHit, dist, layermask);
        return navHit.position;
    }
}
