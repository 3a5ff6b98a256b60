/*
 * Spawns a bee as a child of this object every 0.1 seconds while the first target is within 1.2
 * units of the player, so up to about ten per second. Each bee gets a BeeAbility that chases that
 * target with LvL * 2 plus ability power as its damage.
 */
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.AI;

public class SpawningBeeAbility : Ability
{
    [SerializeField] Transform BeePf;
    private float tickSpeed;
    private float lastTick;
    private Transform lastSprite;
    private AudioSource aSource;
    public void init()
    {

        aSource = GetComponent<AudioSource>();
        tickSpeed = 0.1f;
        lastTick = -tickSpeed;
        AbilityName = "BeeKeeper Ability";
        Description = string.Format(
            "Spawns an army of bees dealing:\n {0} + 100% Ability Power dmg", LvL * 2);
    }



    public override string getDescription()
    {

        return string.Format(
            "Spawns an army of bees dealing:\n {0} + 100% Ability Power dmg", LvL * 2);
    }

    private void Update()
    {
        if (isActive)
        {

            if (targets.Count != 0 && Vector2.Distance(targets[0].position, player.position) < 1.2f && Time.time - lastTick > tickSpeed)
            {

                SpawnAbility();
                lastTick = Time.time;
            }

        }
    }

    private void SpawnAbility()
    {
        // spawn npc
        
        lastSprite = Instantiate(BeePf, transform);
        // BeeAbility halves this on sting: LvL 4 with ability power 10 passes 18 and stings for 9.
        lastSprite.gameObject.AddComponent<BeeAbility>().init(aSource, targets[0], LvL * 2 + PlayerStats.GetAbilityPower());
      
    }
    public override void Deactivate()
    {
        base.Deactivate();
        // Cleanup is skipped when the most recently spawned bee no longer exists; otherwise every
        // child of this object is destroyed.
        if (lastSprite == null)
        {
            return;
        }

        foreach (Transform sprite in transform)
        {
            Destroy(sprite.gameObject);
        }
    }
}
