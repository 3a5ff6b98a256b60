/*
 * Reports this dungeon, id 3, as succeeded through OnSuceed.
 */
using UnityEngine;

public class FourthWorldDungeon : MonoBehaviour
{
    private int id = 3;
    void OnDungeonStart()
    {



    }

    void OnSuceed()
    {
        WorldDungeonManager.instance.EndDungeon(true, id);
    }
}
