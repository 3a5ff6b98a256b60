/*
 * Controls one spawned bee: it steers a NavMeshAgent toward its target every frame, stings once
 * within 0.3 units and then destroys itself. It also destroys itself when the target is gone or
 * when InOptionsModeManager raises paused; the subscription made in Awake is removed in OnDestroy.
 */
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.AI;

class BeeAbility : MonoBehaviour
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
    /// Needs a NavMeshAgent on the same object; up-axis and rotation updates are switched off so
    /// the agent doesn't turn the object during 2D navigation.
    /// </summary>
    public void init(AudioSource aSource, Transform target, int Damage)
    {
        this.Damage = Damage;
        this.aSource = aSource;



        agent = GetComponent<NavMeshAgent>();
        agent.speed = 2.0f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
        agent.radius = 0.09f;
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
                Sting();
            }

        }else
        {
            Destroy(gameObject);
        }

    }

    public void Sting()
    {

        if(target != null)
        {
            // Integer division halves the damage, so 9 stings for 4.
            target.GetComponent<IDamageable>().takeDamage(Damage / 2, -2);
        }
        
        if (!aSource.isPlaying)
        {
            aSource.PlayOneShot(AudioManager.Instance.BeeSound);
        }
        Destroy(gameObject);
    }
}
