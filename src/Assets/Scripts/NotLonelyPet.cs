/*
 * Moves a pet to the sixth pet slot, starting at the player's position. Update snaps it back when
 * it is over 2 units from the slot. Otherwise it sets a new destination only after it comes within
 * 0.05 of the last one, so it follows a moving slot in steps.
 */
using UnityEngine;

public class NotLonelyPet : MonoBehaviour
{
    private Transform myPosition;
    private UnityEngine.AI.NavMeshAgent agent;
    private Vector2 lastPos;
    private void Awake()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        agent.speed = .5f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
    }
    void Start()
    {
        myPosition = GameManager.instance.petsPositions[5];

        lastPos = myPosition.position;
        agent.Warp(GameManager.instance.Player.position);
        agent.SetDestination(myPosition.position);
    }
    private void Update()
    {
        if (Vector2.Distance(transform.position, myPosition.position) > 2)
        {
            agent.Warp(myPosition.position);
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
            return;
        }
        if (Vector2.Distance(transform.position, lastPos) <= .05f)
        {
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
        }
    }
}
