using System.Collections;
using DefaultNamespace;
using UnityEngine;

//Circle spawned by the boss circle mage, shrinks and gets a hole after a delay
public class CircleFromEnemy : MonoBehaviour, IPausable
{
    private Vector3 scaleChange;
    private float startingTime; //For time left with pause
    private float timeItShouldReach;
    private Coroutine lastRoutine; //Keep track of last coroutine
    private Sprite CircleWithHole;
    private bool paused;
    private IDamageable toDamage;

    private void Awake()
    {
        //Shrinking speed of the circle
        float shrink = -0.07f;
        // Scale drops by 0.07 per second on each axis. From a scale of 1 the circle is gone after
        // about 14.3 s.
        scaleChange = new Vector3(shrink, shrink, shrink);
        // The hole appears 2 s after spawning, matching the mage's Animation(2).
        lastRoutine = StartCoroutine(putAWholeInCircle(2f));
    }

    //Set the sprite with the hole & who called the circle
    public void SetSprite(Sprite Sprite, IDamageable toDamage)
    {
        this.toDamage = toDamage;
        CircleWithHole = Sprite;
    }

    //On pause feature
    public void OnPause()
    {
        paused = true;
        //if the coroutine is running, stop it & keep the time its stopped
        if (lastRoutine != null)
        {
            // Records when the pause began. Update returns while paused, so this value does not
            // advance.
            startingTime = Time.time;
            StopCoroutine(lastRoutine);
        }
    }

    //On continue feature
    public void OnContinue()
    {
        paused = false;

        //Calculate the time left before the hole appears
        float timeLeft = timeItShouldReach - startingTime;
        // Example: hole due at 10 s and paused at 8 s gives 2 s left on continue. A negative
        // remainder means the hole was already due, so it appears at once.
        if (timeLeft < 0)
        {
            timeLeft = 0f;
        }

        lastRoutine = StartCoroutine(putAWholeInCircle(timeLeft));
    }

    //After the time, replace the sprite by the one with a hole and fit a new collider
    private IEnumerator putAWholeInCircle(float time)
    {
        timeItShouldReach = Time.time + time;
        yield return new WaitForSeconds(time);
        // Destroy is deferred to the end of the frame. The PolygonCollider2D is added after the
        // sprite swap so its shape follows the sprite with the hole.
        Destroy(GetComponent<Collider2D>());
        GetComponent<SpriteRenderer>().sprite = CircleWithHole;
        gameObject.AddComponent<PolygonCollider2D>().isTrigger = true;
    }

    private void Update()
    {
        //Pause mode
        if (paused) {return;}

        //Destroy once the circle has shrunk away
        if (transform.localScale.x < 0)
        {
            Destroy(gameObject);
        }

        startingTime += Time.deltaTime;
        transform.localScale += scaleChange * Time.deltaTime;
    }

    //If the player touches the circle, deal his max health as damage
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<IDamageable>() != null)
        {
            IDamageable damageable = col.GetComponent<IDamageable>();
            if (damageable.isPlayer())
            {
                // Damage equals the player's max health, read at the moment of contact.
                damageable.takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().getMaxHealth(), -1, toDamage);
            }
        }
    }
}
