using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class EnemyCollected : MonoBehaviour
{
    private bool isUnlocked;

    private System.Tuple<Sprite, ToolTipInformation> thisInfo;
    private Image thisImage;
    private Transform toolTip;

    private void Start()
    {
        if (isUnlocked)
            thisImage.sprite = thisInfo.Item1;
        else
            thisImage.sprite = ItemAssets.Instance.QuestionMark;
    }

    public void SetCollector(System.Tuple<Sprite, ToolTipInformation> info, bool isUnlocked)
    {
        thisImage = GetComponent<Image>();
        thisInfo = info;
        this.isUnlocked = isUnlocked;
    }

    public bool getUnlocked()
    {
        return isUnlocked;
    }

    public void Unlock()
    {
        thisImage.sprite = thisInfo.Item1;
        isUnlocked = true;
    }

    private void OnMouseEnter()
    {
        var thisToolTip = new ToolTipInformation("Not unlocked yet!", new List<string>(),
            "Obtain this item to unlock it");
        if (isUnlocked) thisToolTip = thisInfo.Item2;
        toolTip = ToolTipManager.Instance.initToolTip(thisToolTip);
    }

    private void OnMouseExit()
    {
        if (toolTip == null) return;
        ToolTipManager.Instance.stopToolTip(toolTip);
    }
}
