/*
 * Records which child shops are gone and reopens them on load. Each direct child's UnlockShop goes
 * into a list whose index serves as its saved id, so the children must stay in the same order
 * between saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockingObjectManager : MonoBehaviour, ILoadSave    //This saves all shops
{
    private void Awake()
    {
        foreach (Transform child in this.transform)
        {
            allBlockingObjects.Add(child.GetComponent<UnlockShop>());
        }
    }

    List<UnlockShop> allBlockingObjects = new List<UnlockShop>();
    public void LoadData(DataToLoadSave data)
    {
        foreach (int id in data.unlockedObjects)
        {
            allBlockingObjects[id].openDoorLoad();
        }
  GameManager.instance.DungeonNavMesh.GetComponent<NavMeshPlus.Components.NavMeshSurface>();
    }
    public void SaveData(ref DataToLoadSave data)
    {
        int i = 0;
        foreach (UnlockShop obj in allBlockingObjects)
        {
            // A null entry counts as unlocked. This covers a destroyed component (Unity's ==
            // treats it as null) and a child with no UnlockShop. Ids already saved are skipped, so
            // repeated saves add no duplicates.
            if (obj == null)
            {
                if(data.unlockedObjects.Contains(i))
                {
                    i++;
                    continue;
                }
                data.unlockedObjects.Add(i);
            }
            i++;
        }
    }
}
