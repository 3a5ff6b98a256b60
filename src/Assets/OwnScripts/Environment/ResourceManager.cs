using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Class Is responsible For Handling All The Spawning And Despawning of Resources around the World
/// </summary>
public class ResourceManager : MonoBehaviour, ILoadSave
{
    public static ResourceManager instance { get; private set; } //instance for singelton class

    /// <summary>
    /// Resource Prefabs
    /// </summary>
    [SerializeField]private Transform StoneResourcePf;
    [SerializeField] private Transform TreeResourcePf;
    [SerializeField] private Transform HerbResourcePf;
    [SerializeField] private Transform CowResourcePf;

    [SerializeField] private int minTimer = 100;
    [SerializeField] private int maxTimer = 150;


    /// <summary>
    /// This is the slot count of each spawner's resourcesList, so a spawner never holds more than 4
    /// live resources.
    /// </summary>
    private const int maxAmountOfResource = 4; //Max resources there can be spawned @ one spawner

    private List<ResourceType> SpawnPoints = new List<ResourceType>(); //list of all Current Spawnpoints
    /// <summary>
    /// Each coroutine is paired with its spawner so RemoveResourceSpawner can find and stop it by
    /// matching the ResourceType.
    /// </summary>
    private List<Tuple<Coroutine, ResourceType>> SpawnerRoutines = new List<Tuple<Coroutine, ResourceType>>(); //list of all spawning routines running

    /// <summary>
    /// This adds a new Spawner in the world for resources
    /// </summary>
    /// <param name="type"></param>
    public void AddResourceSpawner(ResourceType type)
    {
        SpawnPoints.Add(type);
        // Only coroutines started here are recorded in SpawnerRoutines; the ones started in Awake
        // are not.
        SpawnerRoutines.Add(new Tuple<Coroutine, ResourceType>(StartCoroutine(RandomSpawner(type)), type));
    }

    /// <summary>
    /// This removes an existing spawner in the world
    /// </summary>
    /// <param name="type"></param>
    public void RemoveResourceSpawner(ResourceType type)
    {
        if (SpawnPoints.Contains(type)){
            SpawnPoints.Remove(type);
        }

        // The loop walks a copy because entries are removed from SpawnerRoutines, and removing
        // from a list while enumerating it throws.
        List<Tuple<Coroutine, ResourceType>> tupleList = new List<Tuple<Coroutine, ResourceType>>(SpawnerRoutines);
        int count = 0;
        foreach (Tuple<Coroutine, ResourceType> thisType in tupleList)
        {
            // == calls the struct's default Equals, which compares every field and compares
            // resourcesList by reference. Only a copy of the same spawner matches, not a new one
            // built with equal values.
            if(thisType.Item2 == type)
            {
                StopCoroutine(SpawnerRoutines[count].Item1);
                SpawnerRoutines.RemoveAt(count);
            }
            count++;
        }
    }


    //autostart spawning @ spawnpoints found in childrens
    private void Awake()
    {
        instance = this;
        int count = 0;
        // At least four children are required, since GetChild throws otherwise. Child i gives the
        // spawn point for resource kind i (0 stone, 1 tree, 2 herb, 3 cow), with rarity 0 and not
        // a farm.
        SpawnPoints.Add(new ResourceType(transform.GetChild(count).position, 0, 0,false, maxAmountOfResource));
        count++;
        SpawnPoints.Add(new ResourceType(transform.GetChild(count).position, 1, 0, false, maxAmountOfResource));
        count++;
        SpawnPoints.Add(new ResourceType(transform.GetChild(count).position, 2, 0, false, maxAmountOfResource));
        count++;
        SpawnPoints.Add(new ResourceType(transform.GetChild(count).position, 3, 0, false, maxAmountOfResource));

        //start Coroutines to spawn Resources
        foreach (ResourceType spawnPoint in SpawnPoints)
        {
            // These routines are not tracked and run for as long as this component runs them.
            StartCoroutine(RandomSpawner(spawnPoint));
        }    
    }

    /// <summary>
    /// timer in amount of seconds that may pass until a new Resource Spawns @ SpawnPoint when requested
    /// </summary>
    private IEnumerator RandomSpawner(ResourceType type)
    {
        while (true) //continues the same coroutine so it can be stopped
        {
            // The int overload of Random.Range excludes the max, so the defaults give 100 to 149
            // seconds.
            int timer = UnityEngine.Random.Range(minTimer, maxTimer);
            // Farms ignore minTimer and maxTimer and always wait 30 seconds.
            if (type.isFarm){
                timer = 30; //if its a farm reduce Grow Timer for abit
            }

            yield return new WaitForSeconds(timer);
            // Vector2.zero tells SpawnResource to pick a random spot around the spawn point.
            Resource resource = SpawnResource(type, Vector2.zero); //spawns new Resource @ given position

            // When every slot is filled the new resource is destroyed. Destroyed resources compare
            // equal to null in Unity, so their slots become free again.
            if(!type.checkResourceList(resource)){
                Destroy(resource.gameObject);
            }
        }
    }

    /// <summary>
    /// This Function handles the spawning of a new resource @ a given Spawnpoint
    /// </summary>
    /// <param name="type">the point that gets spawned</param>
    public Resource SpawnResource(ResourceType type, Vector2 pos)
    {
        Resource newResource = null;

        switch (type.resource)
        {
            case 0: //stone Resource
                newResource = Instantiate(StoneResourcePf, transform).GetComponent<Resource>();

                switch (type.rarity) //will set the meshes for all the different rarities
                {
                    case 0:
                        newResource.SetResource(0, new Item { itemType = Item.Itemtype.Stone }, EnviromentAssets.Instance.ResourceStone);
                        break;
                    case 1:
                        newResource.SetResource(0, new Item { itemType = Item.Itemtype.Iron }, EnviromentAssets.Instance.ResourceStone);
                        break;
                    case 2:
                        newResource.SetResource(0, new Item { itemType = Item.Itemtype.Emerald }, EnviromentAssets.Instance.ResourceStone);
                        break;
                    case 3:
                        newResource.SetResource(0, new Item { itemType = Item.Itemtype.GoldOre }, EnviromentAssets.Instance.ResourceStone);
                        break;
                }

                break;

            case 1: //tree resource
                newResource = Instantiate(TreeResourcePf, transform).GetComponent<Resource>();
                newResource.SetResource(1, new Item { itemType = Item.Itemtype.Wood }, EnviromentAssets.Instance.ResourceTree);
                break;
            case 2: //herb resource
                newResource = Instantiate(HerbResourcePf, transform).GetComponent<Resource>();

                // Index 0 is the farmed sprite, and 1 and 2 are the two sprites of the chosen
                // colour.
                Sprite[] Herb = new Sprite[3];
                Herb[0] = EnviromentAssets.Instance.HerbFarmed;
                switch (type.rarity)//will set the meshes for all the different rarities
                {
                    case 0:
                        Herb[1] = EnviromentAssets.Instance.ResourceHerbBlue[0];
                        Herb[2] = EnviromentAssets.Instance.ResourceHerbBlue[1];
                        newResource.SetResource(2, new Item { itemType = Item.Itemtype.BlueHerb}, Herb);
                        break;
                    case 1:
                        Herb[1] = EnviromentAssets.Instance.ResourceHerbOrange[0];
                        Herb[2] = EnviromentAssets.Instance.ResourceHerbOrange[1];
                        newResource.SetResource(2, new Item { itemType = Item.Itemtype.OrangeHerb }, Herb);
                        break;
                    case 2:
                        Herb[1] = EnviromentAssets.Instance.ResourceHerbRed[0];
                        Herb[2] = EnviromentAssets.Instance.ResourceHerbRed[1];
                        newResource.SetResource(2, new Item { itemType = Item.Itemtype.RedHerb }, Herb);
                        break;
                    case 3:
                        Herb[1] = EnviromentAssets.Instance.ResourceHerbYellow[0];
                        Herb[2] = EnviromentAssets.Instance.ResourceHerbYellow[1];
                        newResource.SetResource(2, new Item { itemType = Item.Itemtype.YellowHerb }, Herb);
                        break;
                }
                break;

            case 3: //cow resource
                newResource = Instantiate(CowResourcePf, transform).GetComponent<Resource>();
                newResource.SetResource(3, new Item { itemType = Item.Itemtype.Rawmeat}, EnviromentAssets.Instance.ResourceCow);
                break;

            default:
                throw new Exception("Error Spawning a resource there can only be 3 resource types go check it!");
        }

        // Zero is the "random placement" marker, so a loaded position of exactly (0,0) is also
        // placed randomly.
        if (pos == Vector2.zero)
        {
            newResource.transform.position = RandomNavSphere(new Vector3(type.thisPosition.x, type.thisPosition.y, 0)); //randomizes location with my Navmesh
            return newResource;
        }

        // Given positions, as from LoadData, are snapped to the nearest point on the nav mesh.
        newResource.transform.position = GetNavMesh.instance().getNearestNavMesh(pos);
        // ResourceType is a struct, so this changes only this call's copy, not the entry stored in
        // SpawnPoints.
        type.thisPosition = newResource.getPosition();
        return newResource;
    }

    /// <summary>
    /// Returns a random position on nav mesh surface near the origin
    /// </summary>
    /// <param name="origin">the position to spawn around</param>
    /// <returns>a Position</returns>
    public static Vector3 RandomNavSphere(Vector3 origin)
    {
        UnityEngine.AI.NavMeshHit navHit;
        // Samples within 1 unit of a random point in the unit circle around origin, on all areas
        // (-1); the bool result is not checked.
        UnityEngine.AI.NavMesh.SamplePosition((Vector3)(UnityEngine.Random.insideUnitCircle * 1) + origin, out navHit, 1, -1);

        return navHit.position;
    }

    /// <summary>
    /// ResourcesToSpawn has one count per spawner in SpawnPoints order, and spawnedPos is one flat
    /// list in the same order. Example: counts [2,1] with positions [a,b,c] give spawner 0 a and b,
    /// and spawner 1 c.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        int count = 0;
        int drawnResource = 0;
        foreach (ResourceType type in SpawnPoints){
            for (int i = 0; i < data.ResourcesToSpawn[count]; i++){

                Resource resource = SpawnResource(type, data.spawnedPos[drawnResource]);
                if (!type.checkResourceList(resource))
                {
                    Destroy(resource.gameObject);
                    // A rejected resource does not use up its position: the decrement cancels the
                    // increment below, so the next resource reads the same entry.
                    drawnResource--;
                }
                drawnResource++;
            }

            count++;
        }

        data.ResourcesToSpawn.Clear();
        data.spawnedPos.Clear();
    }

    public void SaveData(ref DataToLoadSave data) 
    {
        // The lists are cleared first so repeated saves don't append to old data.
        data.ResourcesToSpawn.Clear();
        data.spawnedPos.Clear();

        foreach (ResourceType type in SpawnPoints){
             // getCount skips null slots just like the loop below, which keeps each count equal to
             // the number of positions added for it.
             data.ResourcesToSpawn.Add(type.getCount());

            foreach (Resource resource in type.resourcesList){
                if(resource != null)
                    data.spawnedPos.Add(resource.getPosition());
            }
        }
    }
}

/// <summary>
/// Data Struct used for the memory management of Resources
/// </summary>
public struct ResourceType
{
    public Resource[] resourcesList; //Holds all the spawned Resources
    public Vector2 thisPosition; //SpawnPoint of ResourceSPawner
    public int rarity;// differs in Visuals only, If Herb Diffrent Rarity Type but does same damage..
    public int resource; // 0:stone      1:tree      2:herb      3:cow
    public bool isFarm;//if is farm then have faster grow time

    /// <summary>
    /// Overwrites the "==" operator for better use
    /// </summary>
    /// <param name="c1"></param>
    /// <param name="c2"></param>
    /// <returns></returns>
    public static bool operator ==(ResourceType c1, ResourceType c2)
    {
        return c1.Equals(c2);
    }

    /// <summary>
    /// Overwrites the "!=" operator for better use
    /// </summary>
    /// <param name="c1"></param>
    /// <param name="c2"></param>
    /// <returns></returns>
    public static bool operator !=(ResourceType c1, ResourceType c2)
    {
        return !c1.Equals(c2);
    }

    /// <summary>
    /// This Function counts how many Resources are in the List of this specific Resource Type
    /// </summary>
    /// <returns></returns>
    public int getCount()
    {
        int count = 0;
        foreach (Resource res in resourcesList){
            if (res != null){
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// This function sets a new resource in the Resource List in the given spawn Point
    /// </summary>
    /// <param name="rs"></param>
    /// <returns>wether or not a position for the resource could be found</returns>
    public bool checkResourceList(Resource rs)
    {
        int count = 0;
        foreach (Resource res in resourcesList)
        {
            if (res == null){
                resourcesList[count] = rs;
                return true;
            }
                
            count++;
        }

        return false;
    }

    //Constructor
    public ResourceType(Vector2 _position, int _resource, int _rarity, bool isFarm, int maxResources)
    {
        thisPosition = _position;
        resource = _resource;
        rarity = _rarity;
        resourcesList = new Resource[maxResources];

        this.isFarm = isFarm;
    }
}
