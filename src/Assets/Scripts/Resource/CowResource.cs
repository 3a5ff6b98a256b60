/*
 * A wandering cow that is hit as a resource. Update sends its nav agent to a random nearby point
 * every 5 to 10 seconds, and takeDamage either kills it or makes it flee.
 */
using UnityEngine;
using UnityEngine.AI;

public class CowResource : MonoBehaviour, IDamageable
{

    private NavMeshAgent _agent;
    private float lastMove;
    private float idleCd = 5f;

    private bool isDead;
    
    private void Start()
    {
        _agent = GetComponent<NavMeshAgent>();
        // Keeps the agent from tilting or turning the 2D sprite.
        _agent.updateUpAxis = false;
        _agent.updateRotation = false;
        _agent.speed = 0.65f;
        isDead = false;
        idleCd = Random.Range(5, 10f);
    }

    private void Update()
    {
        if (isDead)
        {
            return;
        }

        // lastMove starts at 0, so a cow created after idleCd seconds of play moves on its very
        // first frame.
        if (Time.time - lastMove > idleCd)
        {
            _agent.SetDestination(GetNavMesh.instance().getRandomNavMesh(transform.position, Random.Range(0.25f, 3f)));
            lastMove = Time.time;
        }
    }

    public void takeDamage(float dmg, int whichWeapon, IDamageable caller)
    {
        // Death is decided by GetsHit(3), and the dmg argument is not used. A dead cow shows
        // sprite 3 and stops, while a surviving one flees to a point on a ring of radius 1.5.
        if (GetComponent<Resource>().GetsHit(3))
        {
            isDead = true;
            GetComponent<SpriteRenderer>().sprite = EnviromentAssets.Instance.ResourceCow[3];
            _agent.isStopped = true;
        }
        else
        {
            _agent.SetDestination(GetNavMesh.instance().getOuterCircleNavMesh(transform.position, 1.5f));
        }
    }

    public void takeKnockBack(Vector3 positionOfKnocker, int strength)
    {
        
    }

    public bool isPlayer()
    {
        return false;
    }

    public System.Tuple<bool, Transform> canBePulledByPlayer()
    {
        return new System.Tuple<bool, Transform>(true, this.transform);
    }
}
