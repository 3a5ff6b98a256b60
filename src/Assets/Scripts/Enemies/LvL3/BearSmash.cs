/*
 * Delayed area hit for a bear attack. After the object is spawned and setDamage is called, players
 * entering or leaving its trigger are tracked. Two seconds later every tracked player takes the
 * stored damage, options are unlocked, the attacker's agent resumes and the object destroys
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace DefaultNamespace
{
    internal class BearSmash : MonoBehaviour
    {
        private float dmg;
        private NavMeshAgent thisAgent;
        private List<Transform> toDamage = new List<Transform>();
        private IDamageable damageThis;

        private void Awake()
        {
            //Lock option for 2 seconds
            InOptionsModeManager.Instance.LockOptions(true);
            // Awake runs during AddComponent, before setDamage is called. dmg, thisAgent and
            // damageThis are only read after the two-second wait, so values set by the later
            // setDamage still take effect.
            StartCoroutine(Smash());
        }

        public void setDamage(float dmg, NavMeshAgent agent, IDamageable damageThis)
        {
            this.damageThis = damageThis;
            thisAgent = agent;
            this.dmg = dmg;
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            if(col.GetComponent<IDamageable>() != null && col.GetComponent<IDamageable>().isPlayer())
            {
                toDamage.Add(col.transform);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if(other.GetComponent<IDamageable>() != null && other.GetComponent<IDamageable>().isPlayer())
            {
                toDamage.Remove(other.transform);
            }
        }

        private System.Collections.IEnumerator Smash()
        {
            
            yield return new WaitForSeconds(2f);
            //Unlock Option
            InOptionsModeManager.Instance.LockOptions(false);
            
            // Iterates a copy so that a takeDamage call that changes toDamage cannot break the
            // enumeration.
            foreach(Transform t in new List<Transform>(toDamage))
            {
                t.GetComponent<IDamageable>().takeDamage(dmg, -1, damageThis);
            }

            if(thisAgent != null && thisAgent.isOnNavMesh)
            {
                thisAgent.isStopped = false;
            }
            
            Destroy(gameObject);
        }
    }
}
