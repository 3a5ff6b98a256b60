/*
 * Declares setting a debuff by time, damage and kind, plus IEnumerator methods for its timer and
 * stun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface IDebuffable
{
    public void SetDebuff(int time, int dmg, int whichDebuff);

    public IEnumerator SetDebuffTimer(int time, int dmg, int whichDebuff);

    public IEnumerator stunDur();

    bool HasFlameDebuff();
}
