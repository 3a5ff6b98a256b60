/*
 * On use, lays fire trails in a line from this object toward the mouse, one unit apart and one
 * every 0.1 seconds, each snapped to the nearest navmesh point. After 19 line trails, or earlier
 * when a WhipFireTrail raises hitAWall, the line ends in a ring of nine trails at the current
 * point. isSpawning allows one ring per use and halts the line.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class WhipAbility : WeaponAbility
{
    [SerializeField]
    private Transform FireTrailPf;
    private bool isSpawning;
    private const int maxCountOfTrails = 20;
    private const float distForFinalRing = 0.1f;
    protected override void Start()
    {
        AbilityAnimationTime = 0;
        coolDown = 5;
        WhipFireTrail.hitAWall += FinalFireRing;
        base.Start();
    }

    public void FinalFireRing(Vector2 pos)
    {
        // The guard turns off spawning at once, so repeated wall hits or the line's natural end
        // make no second ring.
        if (!isSpawning) { return; }
        isSpawning = false;
        // The nine trails fill a 3 by 3 grid with 0.1 spacing around pos. The first goes on pos
        // itself, then the offsets run (-1,1), (0,1), (1,1), (-1,0), (1,0), (-1,-1), (0,-1),
        // (1,-1). The y==0 check skips the centre, and y==-2 only resets state after the last
        // cell.
        int amountAtEndRing = 9;
        int left = -1;
        int y = 1;
        for (int i = 0; i < amountAtEndRing; i++)
        {
            if (i == 0)
            {
                SpawnWhipFireTrail(pos);
            }
            else
            {
                Vector2 tempPos = pos + (Vector2.up * (distForFinalRing * y)) + (Vector2.right * (distForFinalRing * left));
                SpawnWhipFireTrail(tempPos);
                left++;
                if (left == 2)
                {
                    left = -1;
                    y--;
                }
                if (y == 0 && left == 0)
                {
                    left++;
                }
                if (y == -2)
                {
                    y = 0;
                }
            }

        }


    }
    void OnDestroy()
    {
        WhipFireTrail.hitAWall -= FinalFireRing;
    }

    protected override void OnAbilityUse()
    {
        base.OnAbilityUse();
        isSpawning = true;
        Vector2 dir = ((Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - GameManager.instance.Player.position)).normalized;
        StartCoroutine(delay(transform.position, dir, 0));
    }

    /// <summary>
    /// This function creates the whip trail by calling itself delayed and not just instantly output
    /// </summary>
    /// <param name="pos">1. Player Position</param>
    /// <param name="dir">2. Direction from pointer and player toward the circle area outside</param>
    /// <param name="count">3. Normal Index increase for controlling when the function should end</param>
    private IEnumerator delay(Vector2 pos, Vector2 dir, int count)
    {
        if (!isSpawning) { yield break; }
        // The same 0.1 constant serves as the pause between trails.
        yield return new WaitForSeconds(distForFinalRing);

        // Checked again after the wait, since a wall hit may have ended spawning during it.
        if (!isSpawning) { yield break; }
        int i = count + 1;
        // Counts 1 to 19 spawn line trails; at 20 the ring replaces the trail, centred 20 units
        // out.
        if (i >= maxCountOfTrails)
        {
            FinalFireRing((pos + (dir * i)));
            yield break;
        }
        SpawnWhipFireTrail((pos + (dir * i)));

        StartCoroutine(delay(pos, dir, i));

    }

    private void SpawnWhipFireTrail(Vector2 pos)
    {
        Transform projContainer = Instantiate(FireTrailPf, WeaponsAbilityManager.Instance.WeaponsAbilityStaticContainer);
        projContainer.AddComponent<WhipFireTrail>();
        projContainer.position = GetNavMesh.instance().getNearestNavMesh(pos);
    }
}
