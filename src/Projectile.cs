using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A ranged shot that flies to a target point, then swaps to a decay sprite and destroys itself
/// after a delay.
/// </summary>
public class Projectile : MonoBehaviour
{
    public bool isDoubleShot { get; set; }
    private int speed = 2;
    private bool isShot = false;
    private Vector2 mouseTarget;
    private Vector2 lastPos;
    private Vector2 startingPoint;
    private float range;
    private bool isDecaying = false;
    private Sprite decayingSprite;
    private bool isStaff;
    private bool ShootingUp;
    private float TimeLeftForDecaying;
    private float StartTime;
    private bool canPenetrate;
    private IDamageable ObjectOwner;
    public void SetOwnerObject(IDamageable ObjectOwner)
    {
        this.ObjectOwner = ObjectOwner;
    }
    private void Awake()
    {
        // The default decay time is 3 seconds. OnDisable shortens it if decay was already running.
        TimeLeftForDecaying = 3;
        ShootingUp = false;
        isStaff = false;
        decayingSprite = WeaponEquipAssets.Instance.landingParticle;
        isDecaying = false;
        // Range is measured from the position at Awake, not from where Shoot is called.
        startingPoint = transform.position;
    }

    public void SetToPenetrateActive()
    {
        canPenetrate = true;
    }
    public void IsStaff()
    {
        isStaff = true;
    }
    bool once;
    private void OnEnable()
    {
        once = true;
        ShootingUp = false;
    }

    public void changeDecaySprite(Sprite sprite)
    {
        decayingSprite = sprite;
    }

    bool checkMovement()
    {
        // This returns true once the position is unchanged since the last call, which means
        // MoveTowards has reached mouseTarget.
        if (lastPos == new Vector2(transform.position.x, transform.position.y))
        {
            return true;
        }

        lastPos = transform.position;
        return false;
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Staff shots pass through "Collision" objects. Destroy is deferred to the end of the
        // frame, so the damage check below still runs this call.
        if (isStaff == false)
        {
            // makes the projectile get destroyed when it hits something with the tag "Collision"
            if (col.tag == "Collision")
            {
                Destroy(gameObject);
            }

        }


        //protects the projectile to do anything when decaying
        if (isDecaying == true) { return; }

        //Conditional statement: if the "Object" has the Interface IDamageable it will deal damage to it, unless its the Object sending out the projectile

        if (col.gameObject.GetComponent<IDamageable>() != null && ObjectOwner != col.gameObject.GetComponent<IDamageable>())
        {

            if (isStaff == true)
            {
                // Staff shots pass 1 as the second argument and all other shots pass 3.
                col.gameObject.GetComponent<IDamageable>().takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(isDoubleShot), 1, ObjectOwner);
            }
            else
            {
                col.gameObject.GetComponent<IDamageable>().takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getDmg(isDoubleShot), 3, ObjectOwner);
            }

            // A penetrating shot keeps flying after dealing damage.
            if (canPenetrate == false)
            {
                Destroy(gameObject);
            }

        }


    }

    public void Shoot(Vector2 Target, float range)
    {
        isShot = true;
        //gives the projectile his necessary infromation about where to go and when to stop
        mouseTarget = Target;
        this.range = range;
        // A staff shot first rises for 0.5 seconds before heading to the target.
        if (isStaff == true) { StartCoroutine(shootUp()); }

        transform.right = (Target - (Vector2)transform.position).normalized;
    }

    IEnumerator shootUp()
    {
        ShootingUp = true;
        yield return new WaitForSeconds(.5f);
        ShootingUp = false;
    }

    private void OnDisable()
    {

        // If the decay clock was started, the remaining time is kept for the next enable. For
        // example, disabling 1.2s into decay leaves 1.8s.
        if (once == false)
        {
            TimeLeftForDecaying = 3 - (Time.time - StartTime);
            once = true;
        }
        else
        {
            TimeLeftForDecaying = 3;
        }

    }
    // Update is called once per frame
    void Update()
    {
        // This records the decay start time only once per enable. OnDisable needs it to compute
        // the remaining time.
        if (isDecaying && once)
        {
            StartTime = Time.time;
            once = false;
        }
        //Makes the Projectile decay when its traveling range has been reached
        if (Vector2.Distance(startingPoint, transform.position) > range && range != -1)
        {
            StartCoroutine(decaying(TimeLeftForDecaying));
            isShot = false;
        }
        if (isShot)
        {
            if (ShootingUp == true)
            {
                // The rising phase moves straight up to 0.2 above the start height and keeps x
                // unchanged.
                transform.position = Vector2.MoveTowards(transform.position,
                new Vector2(transform.position.x, startingPoint.y + .2f),
                Time.deltaTime * speed);
            }
            else
            {
                //moves the projectile 
                transform.position = Vector2.MoveTowards(transform.position,
                mouseTarget,
                Time.deltaTime * speed);

                // only if the projectile doesn't move anymore, it starts it decaying
                if (checkMovement())
                {
                    StartCoroutine(decaying(TimeLeftForDecaying));
                }
            }


        }
    }


    // function which makes the projectile decay
    IEnumerator decaying(float TimeLeftToDecay)
    {

        isDecaying = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = decayingSprite;

        yield return new WaitForSeconds(TimeLeftToDecay);

        Destroy(gameObject);
    }
}
