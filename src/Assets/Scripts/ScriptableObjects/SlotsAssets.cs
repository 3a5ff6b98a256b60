/*
 * Holds the slot counts and slot or ability sprites behind a static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotsAssets : MonoBehaviour
{
    public static SlotsAssets Instance { get; private set; }


    public int maxAnimaSlots;
    public int maxArtifactSlots;
    public int maxUpgradeSlots;

    public Sprite[] animaSlotsSprite = new Sprite[6];
    public Sprite[] artifactSlotsSprite = new Sprite[10];
    public Sprite[] upgradeSlotsSprite = new Sprite[10];
    /// <summary>
    /// UiAbility uses index 0 as the empty-slot icon; ThornStack uses 1 and TrapSkill uses 5.
    /// </summary>
    public List<Sprite> abilitiesIconsSprite = new List<Sprite>();
    public Sprite abilitiesUnlockedUiSprite;
    private void Awake()
    {
        Instance = this;
    }
}
