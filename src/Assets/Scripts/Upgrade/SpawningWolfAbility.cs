/*
 * Releases a wolf as a child of this object every 3 seconds while the first target is within 1
 * unit of the player. Each wolf gets a WolfAbility that chases that target and bites for LvL * 500
 * plus twice the ability power.
 */
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.AI;

public class SpawningWolfAbility : Ability
{
    [SerializeField] Transform WolfPf;
    private float tickSpeed;
    private float lastTick;
    private Transform lastSprite;
    private AudioSource aSource;

    public void init()
    {
      
        aSource = GetComponent<AudioSource>();
        tickSpeed = 3f;
        lastTick = -tickSpeed;
        AbilityName = "Druide Ability";
        Description = string.Format(
            "Let off a wolf that seeks to bite anyone in its way dealing:\n {0} + 200% Ability power dmg", LvL * 500);
    }

    public override string getDescription()
    {
      return  string.Format(
            "Let off a wolf that seeks to bite anyone in its way dealing:\n {0} + 200% Ability power dmg", LvL * 500);
    }

    private void Update()
    {
        if (isActive)
        {

            if (targets.Count != 0 && Vector2.Distance(targets[0].position, player.position) < 1f && Time.time - lastTick > tickSpeed)
            {

                SpawnAbility();
                lastTick = Time.time;
            }

        }
    }

    private void SpawnAbility()
    {
        // spawn npc
        
        lastSprite = Instantiate(WolfPf, transform);
        // LvL 1 with ability power 20 gives 500 + 40 = 540 damage per bite.
        lastSprite.gameObject.AddComponent<WolfAbility>().init(aSource, targets[0],LvL * 500 + PlayerStats.GetAbilityPower() * 2);
        
    }
    public override void Deactivate()
    {
        base.Deactivate();
        // Every child of this object is treated as a wolf and destroyed on deactivation.
        if (transform.childCount == 0)
        {
            return;
        }
    
        foreach(Transform sprite in transform)
        {
            Destroy(sprite.gameObject); 
        }
    }
}
