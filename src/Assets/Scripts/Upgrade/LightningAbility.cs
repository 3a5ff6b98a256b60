/*
 * Strikes the first target every 5 seconds while it is within 1.2 units of the player, dealing LvL
 * * 50 plus ability power and showing a lightning prefab parented to the target. Each strike
 * replaces the previous effect; when no target is in range the effect is removed, while the audio
 * source is not stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightningAbility : Ability
{
    [SerializeField] Transform LightningPf;
    private float tickSpeed;
    private float lastTick;
    private Transform lastSprite;
    private AudioSource aSource;
    public void init()
    {

        aSource = GetComponent<AudioSource>();
        tickSpeed = 5;
        lastTick = -tickSpeed;
        AbilityName = "Lightning Ability";
        Description = string.Format(
            "Electrify the enemy dealing:\n {0} + 100% Ability power dmg per tick", LvL * 50);
    }



    public override string getDescription()
    {


        // Computed from the current LvL on each call; the Description field keeps the value set in
        // init.
        return string.Format(
            "Electrify the enemy dealing:\n {0} + 100% Ability power dmg per tick", LvL * 50);
    }

    private void Update()
    {
        if(isActive)
        {
            if (targets.Count != 0 && Vector2.Distance(targets[0].position, player.position) < 1.2f)
            {
                if (Time.time - lastTick > tickSpeed)
                {
                    // The fireball sound plays only when the source is silent, while the lightning
                    // sound is added on every strike.
                    if(!aSource.isPlaying)
                        aSource.PlayOneShot(AudioManager.Instance.FireballSound);
                    aSource.PlayOneShot(AudioManager.Instance.LightningSound);
                    if (lastSprite != null)
                    {
                        Destroy(lastSprite.gameObject);
                    }
                    SpawnAbility();
                    // At LvL 2 this is 100 plus ability power per strike.
                    targets[0].GetComponent<IDamageable>().takeDamage(LvL * 50 + PlayerStats.GetAbilityPower(), -2);
                    lastTick = Time.time;
                }
                // Returning keeps the effect visible between strikes while the target is in range.
                return;
            }
            if (lastSprite != null)
            {
                Destroy(lastSprite.gameObject);
            }

        }
    }

    IEnumerator SpawnLightning()
    {
        Transform lightning = Instantiate(LightningPf, targets[0]);
        yield return new WaitForSeconds(1.5f);
        if (lightning != null)
        {
            Destroy(lightning.gameObject);
        }
    }

    private void SpawnAbility()
    {
       lastSprite = Instantiate(LightningPf, targets[0]);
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
}
