/*
 * Fires at most one fireball every 10 seconds at the first target once it is within 1.2 units of
 * the player. The fireball is spawned as a child of this object and moved toward the target each
 * frame; on arrival it deals LvL * 250 plus ability power and is removed. Pausing, through the
 * paused event subscribed in init, and Deactivate both remove a fireball still in flight.
 */
using UnityEngine;

public class FireBallAbility : Ability
{
    [SerializeField] Transform FlamePf;
    private float tickSpeed;
    private float lastTick;
    private Transform lastSprite;
    private AudioSource aSource;
    public void init()
    {
        InOptionsModeManager.paused += Signaled;

        aSource = GetComponent<AudioSource>();
        tickSpeed = 10;
        // Starting at -tickSpeed lets the first check pass at once: at Time.time 0.5, 0.5 - (-10)
        // = 10.5, which exceeds 10.
        lastTick = -tickSpeed;
        AbilityName = "FireBall Ability";
        Description = string.Format(
            "Blast an enemy with a devestating fire ball dealing:\n {0} + 100% Ability power dmg", LvL * 250);
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
    }
    public override string getDescription()
    {


        return Description = string.Format(
            "Blast an enemy with a devestating fire ball dealing:\n {0} + 100% Ability power dmg", LvL * 250);
    }

    private void Signaled()
    {
        if (lastSprite != null)
        {
            Destroy(lastSprite.gameObject);
        }
    }

    private void OnDestroy()
    {
        InOptionsModeManager.paused -= Signaled;
    }

    private void Update()
    {
        if(isActive && targets.Count != 0)
        {

            if (Vector2.Distance(targets[0].transform.position, player.position) < 1.2f)
            {
                if (Time.time - lastTick > tickSpeed)
                {
                    if(!aSource.isPlaying)
                        aSource.PlayOneShot(AudioManager.Instance.FireballSound, 20f);
                    // Only one fireball exists at a time; an unfinished one is replaced by the new
                    // shot.
                    if (lastSprite != null)
                    {
                        Destroy(lastSprite.gameObject);
                    }
                    SpawnAbility();
                    lastTick = Time.time;
                }
            }
            // Movement goes on while a target stays first in targets, even when it is outside the
            // 1.2 range.
            if(lastSprite != null)
            {
                if (Vector2.Distance(lastSprite.transform.position, targets[0].transform.position) < 0.01f)
                {

                    targets[0].GetComponent<IDamageable>().takeDamage(LvL * 250 + PlayerStats.GetAbilityPower(), -2);
                    Destroy(lastSprite.gameObject);

                }
                // 0.2 * deltaTime is 0.2 units per second, so crossing the full 1.2 range takes
                // about 6 seconds, inside the 10-second tick.
                lastSprite.transform.position = Vector2.MoveTowards(lastSprite.transform.position, targets[0].transform.position, 0.2f * Time.deltaTime);
            }

        }
    }

    private void SpawnAbility()
    {
       lastSprite = Instantiate(FlamePf, transform);
        
    }

    public override void Deactivate()
    {
        base.Deactivate();
        if(lastSprite == null)
        {
            return;
        }
        Destroy(lastSprite.gameObject);
    }
}
