/*
 * Shows one prompt at the portal the player most recently entered and sends E presses to that
 * portal. Portals report entering and leaving through static events. Overlapping triggers are kept
 * in a list, and the last entry is the one that is displayed and activated.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnterPortalUi : MonoBehaviour
{
    [SerializeField] private Transform UiObject;
    private List<AfterPortal> thisPortal = new List<AfterPortal>();
    
    private void Awake() 
    {
        AfterPortal.enteredTrigger += SetThisPortal;
        AfterPortal.exitedTrigger += DeleteThisPortal;
    }

    /// <summary>
    /// Unsubscribing is needed because the events are static and would otherwise keep calling this
    /// destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        AfterPortal.enteredTrigger -= SetThisPortal;
        AfterPortal.exitedTrigger -= DeleteThisPortal;
    }

    private void SetThisPortal(AfterPortal portal)
    {
        thisPortal.Add(portal);
        UiObject.gameObject.SetActive(true);
        UiObject.position = portal.transform.position;
    }

    /// <summary>
    /// Leaving the current portal moves the prompt to the previous portal still entered, or hides
    /// it when none are left.
    /// </summary>
    private void DeleteThisPortal(AfterPortal portal)
    {
        if(thisPortal.Contains(portal)) {thisPortal.Remove(portal);}

        if(thisPortal.Count <= 0) {UiObject.gameObject.SetActive(false);}
        else 
        {
            UiObject.position = thisPortal[thisPortal.Count-1].transform.position;
        }
    }

    void Update()
    {
        if(thisPortal.Count == 0) { return;}
        if(Input.GetKeyDown(KeyCode.E))//naming here needs to be changed if a different key is used 
        {
            thisPortal[thisPortal.Count-1].PressedE();
        }
    }
}
