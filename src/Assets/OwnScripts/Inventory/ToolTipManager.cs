using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only one tooltip is tracked at a time, in activeToolTip.
/// </summary>
public class ToolTipManager : MonoBehaviour
{
    public static ToolTipManager Instance { get; private set; }

    [SerializeField] private Transform ToolTipPf;
    private Transform activeToolTip;

    [SerializeField] private Transform ToolTipContainer;

    //instanticates singelton class
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// This Method initializes a tooltip
    /// </summary>
    /// <param name="information">The tooltip information containing the two strings being projected</param>
    /// <returns>transform of new tooltip</returns>
    public Transform initToolTip(ToolTipInformation information)
    {
        //stop last tooltip if any
        if (activeToolTip != null)
        {
            // Starting a new tooltip destroys the current one first, so two are never shown
            // through this manager.
            stopToolTip(activeToolTip);
        }

        //create new tooltip
        Transform newToolTip = Instantiate(ToolTipPf, ToolTipContainer);

        ChangeToolTipText(newToolTip, information, false);

        activeToolTip = newToolTip;
        return newToolTip;
    }

    //identical but for ability
    public Transform initToolTipForAbility(ToolTipInformation information)
    {
        //stop last tooltip if any
        if (activeToolTip != null)
        {
            stopToolTip(activeToolTip);
        }

        //create new tooltip
        Transform newToolTip = Instantiate(ToolTipPf, ToolTipContainer);

        ChangeToolTipText(newToolTip, information, true);

        activeToolTip = newToolTip;
        return newToolTip;
    }

    /// <summary>
    /// Changes the texts in the bubble Text Mesh to the Tooltip Information of the broadcaster
    /// </summary>
    /// <param name="toolTipPf">the toop tip to change</param>
    /// <param name="info">the tooltip informations</param>
    private void ChangeToolTipText(Transform toolTipPf, ToolTipInformation info, bool forAbility)
    {

        //changes proper childs of Tooltip to include the right text 
        Transform content = toolTipPf.GetChild(0).GetChild(0);
        TextMeshProUGUI Header = content.GetChild(0).GetComponent<TextMeshProUGUI>();
        Header.text = info.getStrings(1);
        if (forAbility) {
            TextMeshProUGUI activeAbility = content.GetChild(2).GetComponent<TextMeshProUGUI>();
            activeAbility.verticalAlignment = VerticalAlignmentOptions.Middle;
            activeAbility.horizontalAlignment = HorizontalAlignmentOptions.Center;
            activeAbility.text = "Active Ability:";

            TextMeshProUGUI stats = content.GetChild(3).GetComponent<TextMeshProUGUI>();
            stats.verticalAlignment = VerticalAlignmentOptions.Middle;
            stats.horizontalAlignment = HorizontalAlignmentOptions.Center;
        }

        // getStats adds "\n" after every stat, so it is "" only when the stat list is empty. Then
        // children 1 to 3 are hidden.
        if (info.getStats() == "")
        {
            content.GetChild(3).gameObject.SetActive(false);
            content.GetChild(2).gameObject.SetActive(false);
            content.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            TextMeshProUGUI stats = content.GetChild(3).GetComponent<TextMeshProUGUI>();
            stats.text = info.getStats();
        }

        if (info.getStrings(2) == "")
        {
            content.GetChild(4).gameObject.SetActive(false);
        }
        TextMeshProUGUI Body = content.GetChild(5).GetComponent<TextMeshProUGUI>();
        Body.text = info.getStrings(2);

        // -1 hides the rarity line. Any other value indexes RarityColorList, and only 0 to 4 get a
        // label.
        if(info.getRarity() > -1)
        {
            TextMeshProUGUI rarity = content.GetChild(6).GetComponent<TextMeshProUGUI>();
            rarity.color = ColorAssets.Instance.RarityColorList[info.getRarity()];

            switch (info.getRarity())
            {
                case 0:
                    rarity.text = "Common";
                    break;
                case 1:
                    rarity.text = "Uncommon";
                    break;
                case 2:
                    rarity.text = "Rare";
                    break;
                case 3:
                    rarity.text = "Epic";
                    break;
                case 4:
                    rarity.text = "Legendary";
                    break;
            }

        }
        else
        {
            content.GetChild(6).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This Method Stops a tooltip given which tooltip if the tooltip "activeToolTip" is the same tooltip
    /// </summary>
    /// <param name="toolTip">The tooltip to potentially destroy</param>
    public void stopToolTip(Transform toolTip)
    {
        // Only the active tooltip is destroyed; any other transform passed in is ignored.
        if(activeToolTip == toolTip)
        {
            Destroy(activeToolTip.gameObject);
        }
    }

    /// <summary>
    /// This module stops the last tooltip that was instanticated
    /// </summary>
    public void stopLastToolTip()
    {
        if(activeToolTip != null)
        {
            Destroy(activeToolTip.gameObject);
        }
    }
}


/// <summary>
/// A class that holds the strings to be displayed in a ToolTip Pf
/// </summary>
public class ToolTipInformation
{
    private string _toolTipHead;
    private List<string> _toolTipStats;
    private string _toolTipBody;
    private int _rarity;

    public ToolTipInformation(string toolTipHead, List<string> toolTipStats, string toolTipBody, int rarity)
    {
        _toolTipHead = toolTipHead;
        _toolTipStats = toolTipStats;
        _toolTipBody = toolTipBody;
        _rarity = rarity;
    }
    /// <summary>
    /// Without a rarity the value is -1, which hides the rarity line.
    /// </summary>
    public ToolTipInformation(string enemyName, List<string> effectName, string moreInfo) : this(enemyName, effectName, moreInfo, -1) { }


    /// <summary>
    /// This Method allows to get the Specific Tooltip Strings
    /// </summary>
    /// <param name="which">1:header      2:body</param>
    /// <returns></returns>
    /// <exception cref="System.Exception"></exception>
    public string getStrings(int which)
    {
        // which must be 1 for the header or 2 for the body; any other value throws.
        if (which == 1){
            return _toolTipHead;
        }
        else if(which == 2){
            return _toolTipBody;
        }
        else
        {
            throw new System.Exception("You can only obtain one out of the 2strings!");
        }
    }

    public string getStats()
    {
        string stats = "";
        foreach(string stat in _toolTipStats)
        {
            // Example: ["Dmg 5","Spd 2"] becomes "Dmg 5\nSpd 2\n".
            stats += stat + "\n";
        }
        return stats;
    }

    public int getRarity()
    {
        return _rarity;
    }

    public void changeBody(string newToolTipBody)
    {
        _toolTipBody = newToolTipBody;
    }
}
