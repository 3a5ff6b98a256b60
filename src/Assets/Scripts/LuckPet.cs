/*
 * Moves a pet to the second pet slot and shows the text of each PlayerStats.LuckProc event above
 * it, subscribing in Awake and unsubscribing in OnDestroy. Movement snaps it to the slot when it
 * is over 2 units away. Otherwise it only re-targets the slot once it is within 0.05 of its last
 * destination.
 */
using UnityEngine;

public class LuckPet : MonoBehaviour
{
    private Transform myPosition;
    private UnityEngine.AI.NavMeshAgent agent;
    private Vector2 lastPos;
    private void OnDestroy()
    {
        PlayerStats.LuckProc -= OnProc;
    }
    private void Awake()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        agent.speed = .5f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
        
        PlayerStats.LuckProc += OnProc;
    }
    void Start()
    {
        myPosition = GameManager.instance.petsPositions[1];
        
        lastPos = myPosition.position;
        agent.Warp( GameManager.instance.Player.position);
        agent.SetDestination(myPosition.position);
    }
    private void OnProc(string s)
    {
        TextFeedback.Instance.InitFeedback(0, s, gameObject, false, false, Color.cyan);
    }
    private void Update()
    {
        if(Vector2.Distance(transform.position, myPosition.position) > 2)
        {
            agent.Warp(myPosition.position);
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
            return;
        }
        // The destination is refreshed only on arrival, so a slot that moves is followed in steps.
        if (Vector2.Distance(transform.position, lastPos) <= .05f) {
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
        }
    }
}
