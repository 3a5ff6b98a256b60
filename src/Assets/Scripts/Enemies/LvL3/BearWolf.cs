/*
 * Drives a summoned wolf or bear minion that chases a target over the NavMesh and attacks it up
 * close, with whichEnemy choosing which one it is. SetEnemy must run after the component is added,
 * because Awake fetches the NavMeshAgent that SetEnemy configures. The wolf hits directly for half
 * its damage. The bear stops its agent and hands double its damage to a BearSmash, which restarts
 * the agent when it resolves. Pause and continue events from InOptionsModeManager stop and restart
 * movement, and takeDamage feeds life steal and a death sequence that removes the object two
 * seconds later.
 */
using System.Collections;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;


namespace DefaultNamespace
{
    internal class BearWolf : MonoBehaviour, IDamageable
    {
        

        private float health;
        private float dmg;
        private int whichEnemy;
        private bool isPause;
        private NavMeshAgent agent;
        private float attackSpeed;
        private float Lastattack;
        private Transform target;
        private Transform BearSmashPf;
        private bool isDead;
        private SpriteRenderer sprite;

        private void Awake()
        {
            agent = transform.GetComponent<NavMeshAgent>();
            isPause = false;
            // These are static events, so OnDestroy must unsubscribe or destroyed minions would
            // still receive callbacks.
            InOptionsModeManager.continued += OnContinue;
            InOptionsModeManager.paused += OnPause;
        }

        private void Start()
        {
            sprite = GetComponent<SpriteRenderer>();
            agent.updateUpAxis = false;
            agent.updateRotation = false;
        }

        private void OnDestroy()
        {
            InOptionsModeManager.continued -= OnContinue;
            InOptionsModeManager.paused -= OnPause;
        }
    
        public void OnPause()
        {
            agent.isStopped = true;
            isPause = true;
        }

        public void OnContinue()
        {
            agent.isStopped = false;
            isPause = false;
        }

        public void SetEnemy(float health, float dmg, int which, float attackSpeed, float movementSpeed, Transform target, Transform BearSmashPf, Vector3 SpawnPos)
        {
            this.BearSmashPf = BearSmashPf;
            this.target = target;
            this.dmg = dmg;
            this.health = health;
            whichEnemy = which;
            this.attackSpeed = attackSpeed;
            // Starting at -attackSpeed lets the cooldown check pass on the first frame in range:
            // with attackSpeed 3 and Time.time 1, 1 - (-3) = 4, which is greater than 3.
            Lastattack = -attackSpeed;
            agent.speed = movementSpeed;
            agent.Warp(SpawnPos);
        }

        // Update is called once per frame
        void Update()
        {
            // Dead minions stop acting while the death sprite shows, and any whichEnemy other than
            // 1 or 2 does nothing.
            if (isDead) {return;}
            if (isPause) { return; }
            switch (whichEnemy)
            {
                case 1: //Wolf Net
                    agent.SetDestination(target.position);
                    if (Vector2.Distance(transform.position, target.position) < 0.12f && Time.time - Lastattack > attackSpeed) 
                    {
                        wolfAttack();
                        Lastattack = Time.time;
                    }

                    break;
                case 2: //Bear
                    agent.SetDestination(target.position);
                    if (Vector2.Distance(transform.position, target.position) < 0.2f && Time.time - Lastattack > attackSpeed)
                    {
                        bearSmash();
                        Lastattack = Time.time;
                    }

                    break;
            }
        }
        
        
        private void wolfAttack()
        {
            // The druid boss passes in dmg/2, so a wolf hit is a quarter of the druid's damage: 10
            // becomes 2.5.
            target.GetComponent<IDamageable>().takeDamage(dmg / 2,-1, this);
        }

        //Bear Smash
        private void bearSmash()
        {
            // Stopping here keeps the bear in place until the BearSmash restarts the agent after
            // its delay.
            agent.isStopped = true;
            Transform smash = Instantiate(BearSmashPf, EnemyManager.Instance.EnemyProjectilesContainer);
            smash.AddComponent<BearSmash>();
            smash.transform.position = transform.TransformPoint(Vector3.zero);
            smash.GetComponent<BearSmash>().setDamage(dmg * 2, agent,this);
        }

        private IEnumerator deathAnimation()
        {
            // Disabling the collider stops further trigger hits during the two-second corpse
            // display.
            GetComponent<BoxCollider2D>().enabled = false;
            isDead = true;
            agent.isStopped = true;
            sprite.sprite = EntitiesAssets.instance.DeadDruideSprite;
            yield return new WaitForSeconds(2);
            Destroy(this.gameObject);
        }

        public void takeDamage(float dmg, int whichWeapon, IDamageable caller)
        {
            health -= dmg;
            float actualDmg = dmg;

            // On overkill the life-steal amount is capped at the health that remained. Health 5
            // and a hit of 8 give health -3 and actualDmg 8 + (-3) = 5, while the feedback text
            // still shows 8.
            if(health <= 0)
            {
                actualDmg = dmg + health;
            }

            if(caller != null)
            {
                GameManager.instance.Player.GetComponent<PlayerStats>().tryLifeSteal((int)actualDmg);
            }

            TextFeedback.Instance.InitFeedback((int)dmg, "Health", gameObject, false, false,
                ColorAssets.Instance.NeutralDamage);
            if (health <= 0)
            {
                StartCoroutine(deathAnimation());
            }
        }

        public void takeKnockBack(Vector3 positionOfKnocker, int strength)
        {
            //Nope
        }

        public bool isPlayer()
        {
            return false;
        }

        public System.Tuple<bool,Transform> canBePulledByPlayer()
        {
            return new System.Tuple<bool, Transform>(true,this.transform);
        }
    }
}
