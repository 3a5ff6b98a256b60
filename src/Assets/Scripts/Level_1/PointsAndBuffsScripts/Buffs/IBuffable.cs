/*
 * Declares three parameterless methods for healing and toggling defense and damage buffs.
 */
using UnityEngine;

public interface IBuffable
{
    void HealForDebuff();
    void InitDefenseAndDamageBuff();
    void DisableDefenseAndDamageBuff();


}
