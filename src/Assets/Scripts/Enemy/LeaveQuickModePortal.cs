/*
 * On player contact, moves the player back to the pre-portal spawn point, restores normal mode and
 * clears all projectiles.
 */
using UnityEngine;

public class LeaveQuickModePortal : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            GameManager.instance.Player.position = EnemyManager.Instance.BeforePortalSpawnPoint.position;
            GameManager.instance.changeNormalMode(true);
            GameManager.instance.destroyAllProjectiles();
        }
    }
}
