/*
 * Spear ability with a 10 second cooldown and 5 seconds of animation time. A use locks player
 * movement and spawns an EnemiesCatcher, rotated so its up axis points at the mouse, as a child of
 * this object. A catcher wall hit or the 5 second timer unlocks movement, whichever comes first.
 * PlayerMovement.onWallHit and EnemiesCatcher.onAllHit each spawn a SpearAllAround burst here.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class SpearAbility : WeaponAbility
{
    [SerializeField] private Transform SpearCatcher;
    [SerializeField] private Transform SpearAllAround;

    private bool lockedMovement;
    protected override void Start()
    {
        coolDown = 10;
        AbilityAnimationTime = 5;
        // These static subscriptions are undone in OnDestroy; without that, the events would keep
        // calling this destroyed ability.
        PlayerMovement.onWallHit += AllArounder;
        EnemiesCatcher.onAllHit += AllArounder;
        EnemiesCatcher.hitAwall += UnlockMovement;

        base.Start();
    }

    private void UnlockMovement()
    {
        // The flag makes sure a wall hit and the timer don't both unlock; only the first does.
        if (lockedMovement)
        {
            GameManager.instance.LockMovement(false);
            lockedMovement = false;
        }
    }

    private void AllArounder()
    {
        Transform allAroundOver = Instantiate(SpearAllAround, transform);
        allAroundOver.position = transform.position;
        allAroundOver.AddComponent<SpearAllAround>();
    }

    protected override void OnAbilityUse()
    {
        base.OnAbilityUse();
        GameManager.instance.LockMovement(true);
        lockedMovement = true;
        StartCoroutine(RunnerAnim());
    }

    private IEnumerator RunnerAnim()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Transform currentCatcher = Instantiate(SpearCatcher, transform);
        currentCatcher.rotation = Quaternion.LookRotation(Vector3.forward, mousePos - transform.position);

        EnemiesCatcher catcherScript = currentCatcher.AddComponent<EnemiesCatcher>();
        yield return new WaitForSeconds(AbilityAnimationTime);
        UnlockMovement();

        if(currentCatcher!=null){
            Destroy(currentCatcher.gameObject);
        }
    }
    void OnDestroy()
    {
        PlayerMovement.onWallHit -= AllArounder;
        EnemiesCatcher.onAllHit -= AllArounder;
        EnemiesCatcher.hitAwall -= UnlockMovement;
    }
}
