/*
 * Burns the first target every 0.5 seconds while it is within 1.2 units of the player, dealing LvL
 * * 5 plus ability power per tick and showing a flame prefab parented to the target. Each tick
 * replaces the previous flame; when the target leaves range the sound stops and the flame is
 * removed, and with no targets only the flame is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameRainAbility : Ability
{
    [SerializeField] Transform FlamePf;
    private float tickSpeed;
    private float lastTick;
    private Transform lastSprite;
    private AudioSource aSource;
    public void init()
    {
        aSource = GetComponent<AudioSource>();
        tickSpeed = 0.5f;
        // The negative start lets the first tick fire immediately.
        lastTick = -tickSpeed;
        AbilityName = "Flame Ability";
        Description = string.Format( "Ignite the enemy dealing:\n {0} + 100% Ability power dmg per tick", LvL * 5);
        PlayerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
    }



    public override string getDescription()
    {
       // Recomputes the text from the current LvL and stores it in Description, so it reflects
       // upgrades made after init.
       return Description = string.Format(
            "Ignite the enemy dealing:\n {0} + 100% Ability power dmg per tick", LvL * 5);
    }

    private void Update()
    {
        if(isActive)
        {
            if (targets.Count != 0)
            {
                if (Vector2.Distance(targets[0].position, player.position) < 1.2f)
                {
                    if (Time.time - lastTick > tickSpeed)
                    {
                        if (!aSource.isPlaying)
                        {
                            aSource.PlayOneShot(AudioManager.Instance.BurningSound);
                        }
                        if (lastSprite != null)
                        {
                            Destroy(lastSprite.gameObject);
                        }
                        SpawnAbility();
                        // At LvL 3 this is 15 plus ability power per tick, twice a second.
                        targets[0].GetComponent<IDamageable>().takeDamage(LvL * 5 + PlayerStats.GetAbilityPower(), -2);
                        lastTick = Time.time;
                    }
                    // Returning here keeps the current flame while the target is in range.
                    return;
                }
                else
                {
                    aSource.Stop();
                }
            }
            if (lastSprite != null)
            {
                Destroy(lastSprite.gameObject);
            }
        }
    }

    IEnumerator SpawnFlame()
    {
        Transform flame = Instantiate(FlamePf, targets[0]);
        yield return new WaitForSeconds(1.5f);
        if(flame != null)
        {
            Destroy(flame.gameObject);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        if (lastSprite == null)
        {
            return;
        }
        Destroy(lastSprite.gameObject);
    }

    private void SpawnAbility()
    {
      lastSprite =  Instantiate(FlamePf, targets[0]);
    }
}
