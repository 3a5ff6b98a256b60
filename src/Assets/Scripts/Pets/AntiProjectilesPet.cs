/*
 * Moves the pet toward the mouse's world position at 1.4 units per second after R is pressed, and
 * stops once it is within 0.1 units. In FixedUpdate, whenever the pet is more than 2 units from
 * the fourth entry of the game manager's pet positions, it snaps back there and any pending move
 * is cancelled.
 */
using UnityEngine;

public class AntiProjectilesPet : MonoBehaviour
{
    private Transform myPosition;
    private Vector3 movePos;
    private bool moveToPos;

    private void Awake()
    {
        myPosition = GameManager.instance.petsPositions[3];
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            movePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            moveToPos = true;
        }
        if (!moveToPos) { return; }

        transform.position = Vector2.MoveTowards(transform.position, movePos, Time.deltaTime * 1.4f);
        if (Vector2.Distance(transform.position, movePos) < 0.1f)
        {
            moveToPos = false;
        }
    }
    private void FixedUpdate()
    {
        if (Vector2.Distance(transform.position, myPosition.position) > 2.0f) //pet will always move back to player if he is too far away
        {
            transform.position = myPosition.position;
            moveToPos = false;
        }
    }
}
