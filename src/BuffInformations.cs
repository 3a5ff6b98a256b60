/*
 * Holds a buff's type and remaining seconds; because it is a struct, each Buff decrements its own
 * copy.
 */
using UnityEngine;
public struct BuffInformation
{
    BuffType thisType;
    public int howLong;

    internal BuffInformation(BuffType _buffType, int duration)
    {
        thisType = _buffType;
        howLong = duration;
    }

    internal BuffType getType()
    {
        return thisType;
    }
}
