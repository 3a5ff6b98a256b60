/*
 * Teleports the player to this object's first child when they enter its trigger. If
 * changePort(true) has blocked entry, a blue message about living enemies is shown instead.
 */
using UnityEngine;

public class DungeonPort : MonoBehaviour
{

    private Transform portTo;
    private bool cantEnter;

    public void changePort(bool cantEnter)
    {
        this.cantEnter = cantEnter;
    }
    void Awake()
    {
        portTo = transform.GetChild(0);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (cantEnter)
            {
                TextFeedback.Instance.InitFeedback(0, "Cannot enter while enemies are alive!", gameObject, false, false, Color.blue);
            }

            else
            {
                GameManager.instance.Player.position = portTo.position;
            }
        }
    }
}
