using UnityEngine;

namespace DefaultNamespace
{
    //Fireball for circlemage
    internal class FireBall : MonoBehaviour,          IPausable
    {
        private bool paused;
    
        private Vector3 target;
        /// <summary>
        /// Units per second, used by both stages.
        /// </summary>
        private float speed = 0.2f;
        private float dmg;
        /// <summary>
        /// Stage 1 flies to its target. On arrival it clones itself toward middleOfRoom, and itself
        /// turns toward a random point within 0.5 of it, both at stage 2. Damage is dmg times
        /// stage, so stage 2 hits twice as hard.
        /// </summary>
        private int state;
        private Vector3 middleOfRoom;
        private FireBall secondFireBall;
        private IDamageable toDamage;
    
        //set target, damage, which state(which fireball), the middle of the room, who called the fireball
        public void SetTarget(Vector3 pos, float dmg, int whichState, Vector3 middleOfRoom, IDamageable toDamage)
        {
            this.toDamage = toDamage;
            this.middleOfRoom = middleOfRoom;
            this.dmg = dmg;
            target = pos;
            state = whichState;
        }

        private void Awake()
        {
            paused = false;
        }
        
        //On pause feature
        public void OnPause()
        {
            paused = true;
            //If it had been divide in at least two then tell him to shut
            if (secondFireBall == null) {return;}
            // The owner lists only the first fireball, so pause reaches the clone through this
            // link.
            secondFireBall.OnPause();
        }

        //if hit player deal damage
        private void OnTriggerEnter2D(Collider2D col)
        {
            //Destroy if it touches the pet
            if (col.tag == "CollisionPet")
            {
                Destroy(this.gameObject);
            }
            
            //Damage the player if touched, unless if in pause mode
            if (col.gameObject.tag == "Player"&&!paused)
            {
                // Touches while paused deal no damage.
                col.gameObject.GetComponent<IDamageable>().takeDamage(dmg*state, -1, toDamage);
            }
        }

        //Get random position in the sphere , parameter : Position, Distance, Layer
        public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
        {
            Vector3 randDirection = Random.insideUnitSphere * dist;

            randDirection += origin;

            UnityEngine.AI.NavMeshHit navHit;

            UnityEngine.AI.NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);

            return navHit.position;
        }
        
        private void Update()
        {
            //Pause mode
            if (paused) {return; }
            
            //Movement of fireball depending on his state

            if (state == 1)
            {
                //If its close from target then spawn a fireball going to the middle of the room
                if (Vector2.Distance(transform.position, target)<0.05f)
                {
                    // -1 sets every area bit, so any NavMesh area may be sampled.
                    Vector3 randomMiddleOfRoom = RandomNavSphere(middleOfRoom, 0.5f, -1);

                    // The clone shares this parent and is fully reinitialised as stage 2 by
                    // SetTarget.
                    secondFireBall = Instantiate(this.gameObject, transform.parent).GetComponent<FireBall>();
                    secondFireBall.SetTarget(middleOfRoom, dmg, 2, middleOfRoom, toDamage);
                    
                    // Leaving stage 1 here stops the split from repeating on later frames.
                    state = 2;
                    target = randomMiddleOfRoom;
                }
                try
                {
                    transform.position = Vector2.MoveTowards(transform.position, target,Time.deltaTime * speed);
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e);
                    Destroy(this.gameObject);
                    return;
                }
                return;
            }
            
            //If its the second stage, then go to its target
            if (state == 2)
            {
                //If its close the destroy, give the impression of bouncing

                if (Vector2.Distance(transform.position, target) < 0.05f)
                {
                    // Destroy is deferred, so the MoveTowards below still runs this frame.
                    Destroy(this.gameObject);
                }
                
                transform.position = Vector2.MoveTowards(transform.position, target,Time.deltaTime * speed);
            }
        }

        //If destroy the child destroy also
        private void OnDestroy()
        {
            // Destroying the first fireball, for example through the owner's Die, also removes the
            // clone, which the owner does not track.
            if (secondFireBall != null)
            {
                Destroy(secondFireBall.gameObject);
            }
        }
        
        //On continue feature
        public void OnContinue()
        {
            paused = false;
            
            //Call the second fireball continue feature if it exist
            if (secondFireBall == null) {return;}
            secondFireBall.OnContinue();
        }
    }
}
