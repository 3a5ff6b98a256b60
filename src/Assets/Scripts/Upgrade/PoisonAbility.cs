/*
 * Poisons the first target every 2 seconds while it is within 1.2 units of the player, dealing LvL
 * * 10 plus ability power per tick with a poison prefab parented to the target. Each tick replaces
 * the previous effect; out of range the sound stops and the effect is removed, and with no targets
 * only the effect is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoisonAbility : Ability
{
    [SerializeField] Transform PoisonPf;
    private float tickSpeed;
    private float lastTick;
    private Transform lastSprite;
    private AudioSource aSource;
    public void init()
    {
        aSource = GetComponent<AudioSource>();
        tickSpeed = 2;
        // Starting at -tickSpeed lets the first tick fire at once.
        lastTick = -tickSpeed;
        AbilityName = "Poison Ability";
        Description = string.Format(
            "Poison the enemy dealing:\n {0} + 100% Ability power dmg per tick", LvL * 10);
    }



    public override string getDescription()
    {


        // Recomputed from LvL on each call without updating the Description field.
        return string.Format(
            "Poison the enemy dealing:\n {0} + 100% Ability power dmg per tick", LvL * 10);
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
                            aSource.PlayOneShot(AudioManager.Instance.PoisonSound);
                        if (lastSprite != null)
                        {
                            Destroy(lastSprite.gameObject);
                        }
                        SpawnAbility();
                        // At LvL 4 this is 40 plus ability power every 2 seconds.
                        targets[0].GetComponent<IDamageable>().takeDamage(LvL * 10 + PlayerStats.GetAbilityPower(), -2);
                        lastTick = Time.time;
                    }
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

    /// <summary>
    /// Base deactivation runs first, then any remaining effect is removed; lastSprite is null when
    /// none exists.
    /// </summary>
    public override void Deactivate()
    {
        base.Deactivate();
        if (lastSprite == null)
        {
            return;
        }
        Destroy(lastSprite.gameObject);
    }
    IEnumerator SpawnPoison()
    {
        Transform poison = Instantiate(PoisonPf, targets[0]);
        yield return new WaitForSeconds(1.5f);
        if (poison != null)
        {
            Destroy(poison.gameObject);
        }
    }

    private void SpawnAbility()
    {
      
        lastSprite =  Instantiate(PoisonPf, targets[0]);
      
    }
}
