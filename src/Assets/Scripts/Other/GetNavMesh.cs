/*
 * Lazily created singleton that finds points on the navigation mesh around a position in the x-y
 * plane. It can return a random point inside a radius, a point near the ring at that radius, or
 * the nearest point to the position. The ring and nearest searches retry with a radius that grows
 * by 0.3 or 0.5 until sampling succeeds, so they return only once some mesh is within reach.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class GetNavMesh
{
    private static GetNavMesh _instance;
    public static GetNavMesh instance()
    {
        if (_instance == null)
        {
            _instance = new GetNavMesh();
        }
        return _instance;
    }

    public Vector3 getRandomNavMesh(Vector3 origin, float dist)
    {
        NavMeshHit hit;
        NavMesh.SamplePosition((Vector3)(Random.insideUnitCircle * dist) + origin, out hit, dist, NavMesh.AllAreas);
        return hit.position;
    }

    public Vector3 getOuterCircleNavMesh(Vector3 origin, float dist)
    {
        NavMeshHit hit;

        if (NavMesh.SamplePosition((Vector3)(Random.insideUnitCircle.normalized * dist) + origin, out hit, dist, NavMesh.AllAreas))
        {
            return hit.position;
        }

        else
        {
            // Each retry widens the search and picks a fresh random direction, e.g. 0.16 fails,
            // then 0.46 is tried, then 0.76.
            return getOuterCircleNavMesh(origin, dist + 0.3f);
        }
    }

    public Vector3 getNearestNavMesh(Vector3 origin)
    {
        float dist = 2f;
        NavMeshHit hit;

        if (NavMesh.SamplePosition(origin, out hit, dist, NavMesh.AllAreas))
        {
            return hit.position;
        }

        return RecursiveWarpToNearestNavMesh(origin, dist + 0.5f);
    }


    private Vector3 RecursiveWarpToNearestNavMesh(Vector3 origin, float dist)
    {
        NavMeshHit hit;

        if (NavMesh.SamplePosition(origin, out hit, dist, NavMesh.AllAreas))
        {
            return hit.position;
        } 

        return RecursiveWarpToNearestNavMesh(origin, dist + 0.5f);
    }
}
