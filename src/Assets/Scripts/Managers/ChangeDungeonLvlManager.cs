/*
 * Handles moving between dungeon levels through portals and door tiles. CanChangeDungeon spawns
 * exit portals at free navmesh points around the player and, from level 10 on, opens the doors and
 * disables this collider. Entering a portal raises AfterPortal.entered, and ChangeDungeonLvL then
 * destroys the portals, advances the enemy manager's level and closes the doors again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Tilemaps;

public class ChangeDungeonLvlManager : MonoBehaviour
{
    [SerializeField]
    private List<Vector3Int> TopDoors = new List<Vector3Int>();
    [SerializeField]
    private List<Vector3Int> BotDoors = new List<Vector3Int>();

    [SerializeField]
    private Tilemap TileMapToChangeTiles;
    [SerializeField]
    private TileBase closedDoorTileTop;
    [SerializeField]
    private TileBase closedDoorTileBot;
    /// <summary>
    /// Three portal prefabs; an index into this array picks which kind SpawnPortal creates.
    /// </summary>
    [SerializeField]
    private Transform[] DungeonPortals = new Transform[3];
    private List<Transform> LastPortals = new List<Transform>();
    private BoxCollider2D thisCol;


    bool canChangePortals = false;

    private void Awake()
    {
        thisCol = GetComponent<BoxCollider2D>();
        AfterPortal.entered += ChangeDungeonLvL;
    }

    private void OnDestroy()
    {
        AfterPortal.entered -= ChangeDungeonLvL;
    }
    public void ChangePortals()
    {
        if (!canChangePortals) return;

        // Rerolls the current set; at level 10 or above this also runs the door-opening steps
        // again.
        ClearAllCurrentPortals();
        CanChangeDungeon(false);
    }

    /// <summary>
    /// Picks a random point within one unit of origin and snaps it to the nearest navmesh point
    /// within dist. It retries with a radius 0.2 larger if the result lies within 0.3 of origin or
    /// within 0.12 of a taken position. Distances use only x and y.
    /// </summary>
    public static Vector3 RandomNavSphereWithDistToPlayer(Vector3 origin, float dist, List<Vector3> PositionAlreadyTaken)
    {
        Vector3 randomDirection = Random.insideUnitCircle * 1f;
        randomDirection += origin;
        NavMeshHit navHit;
        NavMesh.SamplePosition(randomDirection, out navHit, dist, NavMesh.AllAreas);
        if (Vector2.Distance(origin, navHit.position) <= 0.3f)
        {
            return RandomNavSphereWithDistToPlayer(origin, dist + 0.2f, PositionAlreadyTaken);
        }
        foreach (Vector3 position in PositionAlreadyTaken)
        {
            if (Vector2.Distance(position, navHit.position) <= 0.12f)
            {
                return RandomNavSphereWithDistToPlayer(origin, dist + 0.2f, PositionAlreadyTaken);
            }
        }
        return navHit.position;
    }

    private Vector3 SpawnPortal(int which, List<Vector3> spawnedPortalList)
    {
        var tmp = Instantiate(DungeonPortals[which], transform);
        tmp.position = RandomNavSphereWithDistToPlayer(GameManager.instance.Player.position, 1f, spawnedPortalList);
        // Puts the first child back at its world position in the prefab, so it does not move with
        // the randomly placed portal.
        tmp.GetChild(0).transform.position = DungeonPortals[which].GetChild(0).position;
        LastPortals.Add(tmp);
        return tmp.position;
    }

    public void CanChangeDungeon(bool isBoss)
    {
        List<Vector3> spawnedPortalList = new List<Vector3>();
        // Below level 10 all three portals spawn whatever isBoss says, and the method returns
        // before the collider and door steps.
        if (EnemyManager.Instance.getDungeonLvL() < 10)
        {
            spawnedPortalList.Add(SpawnPortal(0, spawnedPortalList));
            spawnedPortalList.Add(SpawnPortal(1, spawnedPortalList));
            spawnedPortalList.Add(SpawnPortal(2, spawnedPortalList));
            canChangePortals = true;
            return;
        }
        else
        {
            // A boss room at level 10 or above spawns no portal here but still opens the doors.
            if (!isBoss)
            {
                bool portalPlaced = false;
                int i = 0;
                foreach (Transform dPortal in DungeonPortals)
                {
                    // Each portal has an even chance, since the int overload of Random.Range
                    // excludes 2; if none is chosen, one random portal is forced so a non-boss
                    // room always has an exit.
                    if (Random.Range(0, 2) == 1)
                    {
                        spawnedPortalList.Add(SpawnPortal(i, spawnedPortalList));
                        portalPlaced = true;
                    }
                    i++;
                }

                if (!portalPlaced)
                {
                    int randomPortalToSpawn = Random.Range(0, DungeonPortals.Length);
                    SpawnPortal(randomPortalToSpawn, spawnedPortalList);
                }
            }
        }

        canChangePortals = true;
        //Set PortalCol to off
        thisCol.enabled = false;

        foreach (Vector3Int doorPos in TopDoors)
        {
            // Clearing these tiles removes the doors; ChangeDungeonLvL puts the closed tiles back.
            TileMapToChangeTiles.SetTile(doorPos, null);
        }

        foreach (Vector3Int doorPos in BotDoors)
        {
            TileMapToChangeTiles.SetTile(doorPos, null);
        }
    }

    public void ClearAllCurrentPortals()
    {
        // The copy lets LastPortals be emptied before the old objects are destroyed.
        List<Transform> tmpList = new List<Transform>(LastPortals);
        LastPortals.Clear();
        foreach (Transform portal in tmpList)
        {
            Destroy(portal.gameObject);
        }
        canChangePortals = false;
    }

    public void ChangeDungeonLvL(bool isHardMode)
    {
        ClearAllCurrentPortals();

        if (isHardMode)
        {
            EnemyManager.Instance.changeToMultipleMode();
        }
        GameManager.instance.destroyAllProjectiles();
        EnemyManager.Instance.DungeonLvLChange(true);


        thisCol.enabled = true;

        foreach (Vector3Int doorPos in TopDoors)
        {
            TileMapToChangeTiles.SetTile(doorPos, closedDoorTileTop);
        }
        foreach (Vector3Int doorPos in BotDoors)
        {
            TileMapToChangeTiles.SetTile(doorPos, closedDoorTileBot);
        }
    }

}
