/*
 * Builds six pet slots from its children and deactivates the other slots whenever one activates.
 * Awake attaches a slot component by child position (0 Damage, 1 Luck, 2 Support, 3 Projectile, 4
 * AoE, 5 NotLoney), sets its required level, hands it this shop and records it in upgradeSlots.
 * Start gives each child the sprite at the same index in EntitiesAssets.instance.Pets. Each slot
 * passes its own index to whichActivate when spawning its pet. petsOnPlayer holds spawned pet
 * transforms, added through PetsOnPlayer and removed by the slots themselves.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class PetShop : MonoBehaviour
{
    /// <summary>
    /// Ordered like the children, so positions here are the indexes the slots pass to
    /// whichActivate.
    /// </summary>
    List<Transform> upgradeSlots = new List<Transform>();
    public List<Transform> petsOnPlayer = new List<Transform>();
    
    public void PetsOnPlayer(Transform pet)
    {
        petsOnPlayer.Add(pet);
    }

    /// <summary>
    /// Calls DeactivateThis on every slot whose position differs from the argument; for example
    /// whichActivate(2) deactivates 0, 1, 3, 4 and 5 and keeps Support.
    /// </summary>
    public void whichActivate(int slotToActivate)
    {
        int i = 0;
        foreach (Transform t in upgradeSlots)
        {
            if (i == slotToActivate)
            {
                // The counter still advances on the skipped slot, so later positions stay aligned.
                i++;
                continue;
            }
            t.GetComponent<IPetSlot>().DeactivateThis();
            i++;
        }
    }

    private void Awake()
    {
        int i = 0;
        foreach (Transform t in transform)
        {
            switch (i)
            {
                case 0:
                  var DamageSlot =   t.AddComponent<DamagePetSlot>();
                    DamageSlot.LvLNeeded = 7;
                    DamageSlot.SetShop(this);
                    break;
                case 1:
                    var LuckSlot =  t.AddComponent<LuckPetSlot>();
                    LuckSlot.LvLNeeded = 30;
                    LuckSlot.SetShop(this);
                    break;
                case 2:
                    var SupportSlot =  t.AddComponent<SupportPetSlot>();
                    SupportSlot.LvLNeeded = 19;
                    SupportSlot.SetShop(this);
                    break;
                case 3:
                    var ProjectileSlot = t.AddComponent<ProjectilePetSlot>();
                   ProjectileSlot.LvLNeeded = 13;
                   ProjectileSlot.SetShop(this);
                    break;
                case 4:
                  var  AoESlot =  t.AddComponent<AoePetSlot>();
                    AoESlot.LvLNeeded = 40;
                  AoESlot.SetShop(this);
                    break;
                case 5:
                    var Lonely =  t.AddComponent<NotLoneyPetSlot>();
                    Lonely.LvLNeeded = 1;
                    Lonely.SetShop(this);
                    break;
                default:
                    // A seventh child throws, so the shop may have at most six children.
                    throw new System.Exception("There is no " + i +"th Slot");
            }
            upgradeSlots.Add(t);
            i++;

        }
    }
    void Start()
    {
        int i = 0;
        foreach (Transform t in transform)
        {
            // Sprite index equals child position, so Pets needs an entry for each child.
            t.GetComponent<SpriteRenderer>().sprite = EntitiesAssets.instance.Pets[i];
            i++;
        }
    }

    public void StandartStats()
    {
        
    }
}
