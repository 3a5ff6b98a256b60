using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Abilities are read from this object's direct children in Start, and trigger events on this
/// object are forwarded to every one of them.
/// </summary>
public class TargetManager : MonoBehaviour
{
    public static TargetManager instance { get; private set; } //singelton instance

    private List<Ability> abilitiesList = new List<Ability>(); //abilities where all found targets get added to

    
    public delegate void OnTargetFound(Transform target); //delegate => used for whenever an enemy gets found
    public static event OnTargetFound foundTarget;

    public delegate void OnTargetLeft(Transform target); //delegate => used for whenever an enemy is no longer @ a ability trigger
    public static event OnTargetLeft targetLeft;


    //sets singelton instance
    private void Awake()
    {
        instance = this;
    }

    //Initializes All The abilities @ startup
    private void Start ()
    {
        // Only direct children are walked, and each child's Ability is added as returned, so every
        // child is expected to carry one.
        foreach(Transform thisAbility in transform)
        {
            abilitiesList.Add(thisAbility.GetComponent<Ability>());
        }
    }   

    private List<Transform> currentTargets = new List<Transform>();// every single target currently inside of an abilit trigger is added to this list
    /// <summary>
    /// This is used to get a List of all the Targets there may be
    /// </summary>
    /// <returns>List of transforms</returns>
    public List<Transform> GetCurrentTargets()
    {
        return currentTargets;
    }


    //whenever an Enemy gets into a Trigger Collider of a Ability of Player
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Anything with an IDamageable counts as a target, except the player's own transform.
        if(col.GetComponent<IDamageable>() != null && col.transform != GameManager.instance.Player)//only given any enemy
        {
            foreach(Ability ability in abilitiesList) //add every found Target in every Ability to their targetlist
            {
                Transform newTarg = col.GetComponent<Transform>();
                // currentTargets holds each transform once, so foundTarget fires only on first
                // entry, while every ability still gets AddTarget.
                if (!currentTargets.Contains(newTarg)){
                    currentTargets.Add(newTarg);
                    foundTarget?.Invoke(newTarg);//invoke delegate
                }
                ability.AddTarget(newTarg);
            }
        }
    }

    //whenever an Enemy No longer gets into a Trigger Collider of a Ability of Player
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<IDamageable>() != null && other.transform != GameManager.instance.Player)//only given any enemy
        {
            foreach (Ability ability in abilitiesList)//remove every found Target in every Ability
            {
                Transform newTarg = other.GetComponent<Transform>();
                if (currentTargets.Contains(newTarg)){
                    currentTargets.Remove(newTarg);
                }
                ability.RemoveTarget(newTarg);
                // This sits inside the loop, so targetLeft fires once per ability for a single
                // exit.
                targetLeft?.Invoke(newTarg); //invoke delegate
            }
        }
    }
}
