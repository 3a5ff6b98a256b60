/*
 * Controls one spawned wolf: it follows its target through a NavMeshAgent at speed 0.5, bites for
 * its full damage once within 0.3 units and then destroys itself. It also destroys itself when the
 * target is gone or on the paused event, and unsubscribes in OnDestroy.
 */
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.AI;

class WolfAbility : MonoBehaviour
{
    private AudioSource aSource;
    private int Damage;
    private Transform target;
    private NavMeshAgent agent;
    private void Awake()
    {
        InOptionsModeManager.paused += Signaled;
    }
    /// <summary>
    /// Needs a NavMeshAgent on the prefab; up-axis and rotation updates are off so the agent
    /// doesn't turn the object in 2D.
    /// </summary>
    public void init(AudioSource aSource, Transform target, int Damage) 
    { 
        this.Damage = Damage;
        this.aSource = aSource;
        

        
        agent = GetComponent<NavMeshAgent>();
        agent.speed = 0.5f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
        this.target = target;
    }
    private void OnDestroy()
    {
        InOptionsModeManager.paused -= Signaled;
    }
    private void Signaled()
    {
        Destroy(gameObject);
    }
    void Update()
    {
        if (target != null)
        {
            Vector3 targetPosition = target.position;
            agent.SetDestination(targetPosition);
            if(Vector2.Distance(transform.position, targetPosition) < 0.3f)
            {
                Bite();
            }

        }else
        {
            Destroy(gameObject);
        }

    }

    public void Bite()
    {

        if(target != null)
        {
            target.GetComponent<IDamageable>().takeDamage(Damage, -2);
        }

        if (!aSource.isPlaying)
        {
            aSource.PlayOneShot(AudioManager.Instance.WolfBiteSound);
        }
        Destroy(gameObject);
    }
}
