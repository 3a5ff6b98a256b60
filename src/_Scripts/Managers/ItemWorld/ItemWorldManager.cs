/*
 * Tracks item pickups lying in the world. It spawns each one with a description label at a NavMesh
 * point near the requested position, and drops it from its list when ItemWorld.pickedUp fires. It
 * destroys the remaining items on reset and saves or reloads them as parallel lists of items and
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ItemWorldManager : MonoBehaviour, IResetable, ILoadSave
{

    private List<ItemWorld> itemWorldList = new List<ItemWorld>();

    [SerializeField] private GameObject ItemContainer;
    [SerializeField] private Transform ItemDescPf;
    [SerializeField] private Transform ItemDescContainer;

    public static ItemWorldManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        ItemWorld.pickedUp += RemoveItem;

    }

    public List<Item> GetALlItemsInWorld()
    {
        List<Item> list = new List<Item>();

        foreach (var itemWorld in itemWorldList)
        {
            list.Add(itemWorld.getItem());
        }
        return list;
    }

    /// <summary>
    /// Called through the static pickedUp event, so picked-up items are left out of later saves and
    /// resets.
    /// </summary>
    private void RemoveItem(ItemWorld itemWorld) { itemWorldList.Remove(itemWorld); }



    public void SpawnItemWorld(Item item, Vector3 Pos)
    {

        Transform go = Instantiate(ItemAssets.Instance.ItemWorldPf, ItemContainer.transform);
        // Placed on the NavMesh within 0.2 units of Pos if a point can be found there.
        go.transform.position = RandomNavMesh(Pos, 0.2f);
        ItemWorld world = go.GetComponent<ItemWorld>();
        Instantiate(ItemDescPf, ItemDescContainer).GetComponent<ItemDescController>().InitItemDesc(item.Rarity, item.GetName(), world);
        world.SetItem(item);
        go.gameObject.name = world.getName();
        itemWorldList.Add(world);

    }
    Vector3 RandomNavMesh(Vector3 startPos, float dist)
    {

        NavMeshHit navHit;
        // Samples a random point inside a sphere of radius dist around startPos and searches
        // within dist on all areas (mask -1). Each failure retries with the radius grown by 0.1:
        // 0.2, then 0.3, then 0.4, until a point is found.
        if (NavMesh.SamplePosition(UnityEngine.Random.insideUnitSphere * dist + startPos, out navHit, dist, -1))
        {

            return navHit.position;

        }

        return RandomNavMesh(startPos, dist + 0.1f);
    }

    public void ResetThis()
    {

        foreach (var i in itemWorldList)
        {
            // Skips entries whose object has already been destroyed.
            if(i == null) { continue; }
            Destroy(i.gameObject);
        }

        itemWorldList.Clear();
    }

    public void StandartStats()
    {
    }

    public void LoadData(DataToLoadSave data)
    {
        int i = 0;
        foreach (var item in data.ItemWorldList)
        {
            // ItemWorldPos[i] is the position saved with the i-th item. SaveData writes both lists
            // together, and both are cleared after loading.
            SpawnItemWorld(item, data.ItemWorldPos[i]);
            i++;
        }
        data.ItemWorldList.Clear();
        data.ItemWorldPos.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
       
        data.ItemWorldList.Clear();
        data.ItemWorldPos.Clear();
        foreach (var item in itemWorldList)
        {

            data.ItemWorldList.Add(item.getItem());
            data.ItemWorldPos.Add(item.transform.position);
        }

    }
}
