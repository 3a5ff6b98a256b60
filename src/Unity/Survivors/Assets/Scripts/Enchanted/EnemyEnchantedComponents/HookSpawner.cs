/*
 * After SetEnemy, waits 2 seconds, creates a hook under the grandparent linking the enemy to the
 * player, waits another 2 to 6 seconds and repeats. OnDestroy removes only the most recent hook.
 */
using System.Collections;
using UnityEngine;

class HookSpawner : MonoBehaviour
{
    Transform thisEnemy;

    SingleTargetHook lastHook;

    public void SetEnemy(Transform enemy) 
    {
        thisEnemy = enemy;
        StartCoroutine(cd());
    }

    IEnumerator cd() 
    {
        yield return new WaitForSeconds(2);
        lastHook = Instantiate(EnemyEnchantedAssets.Instance.Hook, transform.parent.parent).GetComponent<SingleTargetHook>();
        lastHook.SetHook(thisEnemy, GameManager.instance.Player);
        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 7));
        StartCoroutine(cd());
    }

    private void OnDestroy()
    {
        if(lastHook != null)
            Destroy(lastHook.gameObject);
    }
}
