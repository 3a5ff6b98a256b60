/*
 * Applies an area effect from a trigger collider to IBuffable objects that do not share this
 * aura's parent, and whichAura chooses the effect. With value 1, entering the trigger starts a
 * defense and damage buff and leaving it ends the buff. With value 2, entering adds the object to
 * a list that Update heals every two seconds, and leaving removes it. Any other value makes both
 * trigger handlers return with no effect. OnPause and OnContinue stop and resume the heal pulses
 * through onPause.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffingAura : MonoBehaviour, IPausable
{
    float lastHeal;
    /// <summary>
    /// Seconds between heal pulses for aura 2. A pulse fires once Time.time is more than this past
    /// lastHeal, so the first pulse can come right at start, since lastHeal begins at 0.
    /// </summary>
    float healCd = 2;

    bool onPause;

    [SerializeField] int whichAura;
    /// <summary>
    /// Holds the IBuffables inside an aura-2 trigger. Entries are added on enter and removed on
    /// exit.
    /// </summary>
    List<IBuffable> listToHeal = new List<IBuffable>();

    // Update is called once per frame
    void Update()
    {
        if (onPause) return;
        if (whichAura == 2)
        {
            if ((Time.time - lastHeal > healCd))
            {
                foreach (IBuffable i in listToHeal)
                {
                    // Null entries are skipped, not removed, so they stay in the list.
                    if (i != null) i.HealForDebuff();
                }
                lastHeal = Time.time;
            }
        }
   
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Skips colliders under the same parent as the aura.
        if (col.transform.parent == transform.parent) return;

        if (col.GetComponent<IBuffable>() != null)
        {
            // This first switch only filters: aura values other than 1 or 2 leave the handler
            // here, before any component work.
            switch (whichAura)
            {
                case 1:
                    break;
                case 2:
                    break;
                default:
                    return;
            }
            switch (whichAura)
            {
                case 1:
                    col.GetComponent<IBuffable>().InitDefenseAndDamageBuff();
                    break;
                case 2:
                    listToHeal.Add(col.GetComponent<IBuffable>());
                    break;
                default:
                    break;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.parent == transform.parent) return;

        if (other.GetComponent<IBuffable>() != null)
        {
            switch (whichAura)
            {
                case 1:
                    break;
                case 2:
                    break;
                default:
                    return;
            }
            switch (whichAura)
            {
                case 1:
                    other.GetComponent<IBuffable>().DisableDefenseAndDamageBuff();
                    break;
                case 2:
                    if (listToHeal.Contains(other.GetComponent<IBuffable>()))
                    {
                        listToHeal.Remove(other.GetComponent<IBuffable>());
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void OnPause()
    {
        onPause = true;
    }

    public void OnContinue()
    {
        onPause = false;
    }
}
