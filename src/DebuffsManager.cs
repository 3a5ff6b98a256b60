/*
 * Keeps the shared DebuffsManager instance and maps each debuffed target to a
 * MultipleDebuffsContainer that shows its debuff icons. InitDebuff reuses the target's container
 * or instantiates a new one under UiContainer, then adds the debuff as stacking (id 3) or single.
 * The static color list is indexed by debuff id, and debuffsCount sizes each container's arrays.
 * Containers call RemoveTuple when their last debuff ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebuffsManager : MonoBehaviour
{
    [SerializeField] public Transform UiContainer;
    [SerializeField] Transform DebuffShowerPf;
    [SerializeField] public Transform SingleDebuffShowPf;
    public static DebuffsManager instance { get; private set; }

    /// <summary>
    /// Indexed by debuff id: 0 yellow, 1 black, 2 red, 3 blue. SingleDebuffScript takes its icon
    /// color from here.
    /// </summary>
    public static List<Color> GlobalDebuffsColors = new List<Color>();

    List<System.Tuple<Transform, MultipleDebuffsContainer>> instantiatedDebuffs = new List<System.Tuple<Transform, MultipleDebuffsContainer>>();
    public static int debuffsCount = 4;
    public static int GlobalDebuffTimer = 10;

    void Awake()
    {
        GlobalDebuffsColors.Add(Color.yellow);
        GlobalDebuffsColors.Add(Color.black);
        GlobalDebuffsColors.Add(Color.red);
        GlobalDebuffsColors.Add(Color.blue);
        instance = this;
    }

    public void InitDebuff(Transform target, int whichDebuff)
    {
        //which debuff will control how the debuff will stakc in the Multidebuff system
        bool isIterateableDebuff = false;
        if (whichDebuff == 3) isIterateableDebuff = true;
        // Targets are matched by reference, so this method gives each target at most one
        // container.
        for (int i = 0; i < instantiatedDebuffs.Count; i++)
        {
            if (instantiatedDebuffs[i].Item1 == target)
            {
                AddDebuff(instantiatedDebuffs[i], whichDebuff, isIterateableDebuff);
                return;
            }
        }
        instantiatedDebuffs.Add(AddDebuffContainer(target));
        AddDebuff(instantiatedDebuffs[instantiatedDebuffs.Count - 1], whichDebuff, isIterateableDebuff);
    }

    private System.Tuple<Transform, MultipleDebuffsContainer> AddDebuffContainer(Transform holdingObject)
    {
        MultipleDebuffsContainer container = Instantiate(DebuffShowerPf, UiContainer).gameObject.AddComponent<MultipleDebuffsContainer>();
        container.SetContainer(holdingObject);
        return new System.Tuple<Transform, MultipleDebuffsContainer>(holdingObject, container);
    }

    private void AddDebuff(System.Tuple<Transform, MultipleDebuffsContainer> InfoTuple, int whichDebuff, bool isStackable)
    {
        if (isStackable)
        {
            InfoTuple.Item2.AddStackableDebuff(whichDebuff, InfoTuple.Item1);
        }
        else
        {
            InfoTuple.Item2.AddSingleDebuff(whichDebuff);
        }
    }

    /// <summary>
    /// The caller passes a newly built tuple, but Tuple compares its items for equality, so Remove
    /// finds the stored entry that has the same transform and container.
    /// </summary>
    public void RemoveTuple(System.Tuple<Transform, MultipleDebuffsContainer> infoTuple)
    {
        instantiatedDebuffs.Remove(infoTuple);
    }
}
