/*
 * When the player enters this trigger, moves them to the position of this object's first child,
 * read once in Awake.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{

    private Transform climbingTo;
    private void Awake()
    {
        climbingTo = transform.GetChild(0);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            col.transform.position = climbingTo.position;
        }
    }
}
