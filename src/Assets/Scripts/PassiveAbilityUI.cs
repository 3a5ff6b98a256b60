/*
 * Displays the passive ability once Ability.activated fires. The children stay hidden until then.
 * After that, the image shows the ability sprite and hovering opens its tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
public class PassiveAbilityUI : MonoBehaviour
{
    [SerializeField] private Image image;

    private ToolTipInformation thisInfo;
    private Transform lastToolTip;

    private bool active;

    
    void Awake()
    {
        activateAllObjects(false);
        Ability.activated += SetAbility;
    }

    public void SetAbility(ToolTipInformation information, Sprite sprite)
    {
        activateAllObjects(true);
        thisInfo = information;
        image.sprite = sprite;
        active = true;
    }

    private void activateAllObjects(bool activate)
    {
        foreach(Transform child in transform)
        {
            child.gameObject.SetActive(activate);   
        }
    }

    

    void OnMouseEnter()
    {
        // Before any ability is set, there is no information to show.
        if(!active) {return;}
        lastToolTip = ToolTipManager.Instance.initToolTipForAbility(thisInfo);
    }

    void OnMouseExit()
    {
        if(lastToolTip != null) {ToolTipManager.Instance.stopToolTip(lastToolTip);}
    }
}
