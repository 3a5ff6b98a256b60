/*
 * Tracks the debuffs on one target: DebuffsList holds a count for each debuff id, and
 * singleDebuffsList holds the icon that shows it. The container follows its holder on screen and
 * destroys itself once the holder is gone. Adding a debuff replaces that id's icon with a fresh
 * timed SingleDebuffScript. When an icon's timer ends it calls RemoveDebuff, and once every count
 * is zero the container unregisters from DebuffsManager and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultipleDebuffsContainer : MonoBehaviour
{
    int[] DebuffsList = new int[DebuffsManager.debuffsCount];
    SingleDebuffScript[] singleDebuffsList = new SingleDebuffScript[DebuffsManager.debuffsCount];

    Transform holderOb;
    bool active;
    public void SetContainer(Transform holder)
    {
        active = true;
        holderOb = holder;
    }

    void Update()
    {
        if (!active) return;
        if (holderOb != null)
        {
            // Follows the holder every frame, offset 0.05 to the right.
            transform.position = holderOb.position + Vector3.right * 0.05f;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Awake()
    {
        for (int i = 0; i < DebuffsList.Length; i++)
        {
            DebuffsList[i] = 0;
        }

    }

    /// <summary>
    /// Single debuffs never count above 1. A repeat destroys the old icon and starts a new one,
    /// which restarts the full timer.
    /// </summary>
    public void AddSingleDebuff(int whichDebuff)
    {
        if (DebuffsList[whichDebuff] == 1)
        {
            Destroy(singleDebuffsList[whichDebuff].gameObject);
        }
        DebuffsList[whichDebuff] = 1;
        singleDebuffsList[whichDebuff] = Instantiate(DebuffsManager.instance.SingleDebuffShowPf, transform).gameObject.AddComponent<SingleDebuffScript>();
        singleDebuffsList[whichDebuff].SetTimer(DebuffsManager.GlobalDebuffTimer, whichDebuff, 1);
    }

    public void AddStackableDebuff(int whichDebuff, Transform target)
    {
        if (DebuffsList[whichDebuff] >= 1)
        {
            Destroy(singleDebuffsList[whichDebuff].gameObject);
        }
        // Stacks count from 1 to 3 and show no text, then 2, then 3. An application at 3 stacks
        // clears the count to 0 and starts the target's stun coroutine instead of adding a fourth
        // stack.
        if (whichDebuff == 3 && DebuffsList[whichDebuff] == 3)
        {
            //reset number againg cuz then theres a chance to be stunned
            DebuffsList[whichDebuff] = 0;
            StartCoroutine(target.GetComponent<IDebuffable>().stunDur());
            Destroy(singleDebuffsList[whichDebuff].gameObject);
            CheckIfADebuffActive();
            return;
        }
        DebuffsList[whichDebuff]++;
        singleDebuffsList[whichDebuff] = Instantiate(DebuffsManager.instance.SingleDebuffShowPf, transform).gameObject.AddComponent<SingleDebuffScript>();
        singleDebuffsList[whichDebuff].SetTimer(DebuffsManager.GlobalDebuffTimer, whichDebuff, DebuffsList[whichDebuff]);
    }

    public void RemoveDebuff(int whichDebuff)
    {
        // Called by an icon whose timer has ended; a count below zero throws.
        DebuffsList[whichDebuff]--;
        if (DebuffsList[whichDebuff] < 0) throw new System.Exception("Somethign Went wrong!");
        if (!CheckIfADebuffActive())
        {
            DebuffsManager.instance.RemoveTuple(new System.Tuple<Transform, MultipleDebuffsContainer>(holderOb, this));
            Destroy(gameObject);
        }
    }

    private bool CheckIfADebuffActive()
    {
        int test = 0;
        foreach (int debuff in DebuffsList)
        {
            test += debuff;
        }
        if (test > 0)
        {
            return true;
        }
        return false;
    }

}
