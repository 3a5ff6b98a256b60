/*
 * While the player stands in this trigger, the prompt is shown, and pressing E moves the player to
 * the manager's afterPortLocation.
 */
using UnityEngine;

internal class BigDungeonLeavePortal : MonoBehaviour
{
    public BigDungeonManager bdM;
    bool canPort;
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            bdM.pressEToPort.gameObject.SetActive(true);
            // Update reads this flag every frame, and leaving the trigger clears it.
            canPort = true;
        }
    }

    private void Update()
    {
        if (!canPort)
            return;
        if(Input.GetKeyDown(KeyCode.E))
        {
            GameManager.instance.Player.position = bdM.afterPortLocation.position;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            bdM.pressEToPort.gameObject.SetActive(false);
            canPort = false;
        }
    }
}
