/*
 * Shows an artifact icon that opens a tooltip through ToolTipManager while hovered, but only after
 * SetToolTipText has filled the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactUiSlot : MonoBehaviour
{
    private Transform toolTip;

    private Image thisSprite;

    private bool isActive;

    private ToolTipInformation thisInfo;

    public void SetToolTipText(ToolTipInformation text, Sprite sprite) {
        this.isActive = true;
        this.thisInfo = text;
        thisSprite.sprite = sprite;
    }

    private void Awake() {
        // The icon starts empty until SetToolTipText supplies a sprite.
        thisSprite = transform.GetChild(0).GetComponent<Image>();
        thisSprite.sprite = null;
    }

    private void OnMouseEnter()
    {
        if (isActive) {
            toolTip = ToolTipManager.Instance.initToolTip(thisInfo);
        }
    }

    private void OnMouseExit()
    {
        if (isActive) {
            StopToolTip();
        }
    }

    /// <summary>
    /// Does nothing when hovering never opened a tooltip.
    /// </summary>
    public void StopToolTip() {
        if(toolTip == null) {
            return;
        }
        ToolTipManager.Instance.stopToolTip(toolTip);
    }
}
