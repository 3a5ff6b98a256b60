using UnityEngine;

namespace DefaultNamespace
{
    //Cercle mage spawn for CC
    internal class CCMageProjectile : MonoBehaviour
    {
        public delegate void OnPlayerHit();

        /// <summary>
        /// Static, so listeners hear a stun from any projectile. It is raised before StunPlayer is
        /// called.
        /// </summary>
        public static event OnPlayerHit StunnedPlayer;

        private float dmg;
        private bool isCC;
        private bool isBoss;
        private Transform target;
        private Vector3 pos;
        private bool onPause = false;
        private bool isActive = false;
        private Collider2D col;
        private IDamageable toDamage;

        /// <summary>
        /// Call right after spawning. Until then the collider stays disabled and Update does
        /// nothing. Non-CC boss shots start after a random 0.4–2.2 s delay.
        /// </summary>
        public void SetTarget(Transform target,int dmg, bool isCC, bool isBoss, IDamageable toDamage)
        {
            this.toDamage = toDamage;

            //Initialize variable
            this.dmg = dmg;
            this.target = target;
            this.isCC = isCC;
            this.isBoss = isBoss;

            //in the case of boss we don't want all the projectile to come one after another, so we add a delay
            if (isBoss && !isCC)
            {
                StartCoroutine(bossDelay());
            }
            else
            {
                // The target position is captured once, so the projectile flies to where the
                // target stood, not after it.
                pos = target.position;
                isActive = true;
                col.enabled = true;
            }
        }

        private System.Collections.IEnumerator bossDelay()
        {
            yield return new WaitForSeconds(Random.Range(0.4f, 2.2f));
            pos = target.position;
            isActive = true;
            col.enabled = true;
        }

        private void Awake()
        {
            //Get Collider and disable it to prevent collision before the animation is done
            col = GetComponent<Collider2D>();
            col.enabled = false;

            //Set subscribe to listeners
            InOptionsModeManager.continued += OnContinue;
            // These are static-event subscriptions. OnDestroy must remove them, or destroyed
            // projectiles would keep receiving pause calls.
            InOptionsModeManager.paused += OnPause;
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            //if trigger with pet & not a boss then destroy
            if (col.tag == "CollisionPet" && !isBoss)
            {
                // Only non-boss projectiles are stopped by the pet; boss shots pass through.
                Destroy(this.gameObject);
            }

            //if the enemy is in cc mode & touch the player => Stun him
            if (col.gameObject.tag == "Player")
            {
                if (isCC)
                {
                    StunnedPlayer?.Invoke();
                    col.GetComponent<PlayerStats>().StunPlayer(3);
                    Destroy(this.gameObject);
                }
                else
                {
                    col.GetComponent<IDamageable>().takeDamage(dmg, -1, toDamage);
                    Destroy(this.gameObject);
                }
            }
        }

        //When Pause
        private void OnPause()
        {
            onPause = true;
        }

        //When Continue
        private void OnContinue()
        {
            onPause = false;
        }
        
        
        private void Update()
        {
            //if in cc then the projectile goes to the player's position
            if (isActive)
            {
                // While paused the projectile stays active but frozen, so movement resumes on
                // continue.
                if (onPause)
                {
                    return;
                }
                if (isCC)
                {
                    // CC shots move 1 unit per second, damage shots 3.
                    transform.position = Vector2.MoveTowards(transform.position, pos,Time.deltaTime * 1f);
                }
                else
                {
                    transform.position = Vector2.MoveTowards(transform.position, pos,Time.deltaTime * 3f);
                }
            }
        }
        
        //unsubsrcribe to listeners
        private void OnDestroy()
        {
            InOptionsModeManager.continued -= OnContinue;
            InOptionsModeManager.paused -= OnPause;
        }
    }
}
