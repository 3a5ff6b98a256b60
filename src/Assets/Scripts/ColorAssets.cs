/*
 * Holds the shared colors for damage numbers, rarity tiers and pickup or status feedback, exposed
 * through a static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorAssets : MonoBehaviour
{
    public Color EffectiveDamage;
    public Color NeutralDamage;
    public Color NotEffectiveDamage;
    public List<Color> RarityColorList = new List<Color>();
    public Color UpgradedColor;
    public Color GetGoldColor;
    public Color GetSetShieldColor;
    public Color HealColor;
    public Color CrowdControlColor;
    public Color PlayerDamageColor;
    public Color GetItemColor;

    public static ColorAssets Instance { get; private set; }

    /// <summary>
    /// Every color here is assigned in code, which replaces any value set in the Inspector.
    /// </summary>
    private void Awake()
    {
        EffectiveDamage = new Color(0.003921569f, 0.78431374f, 0.1254902f, 1);
        NeutralDamage = new Color(0.3529412f, 0.39215687f, 0.92156863f, 1);
        NotEffectiveDamage = new Color(0.78431374f, 0.105882354f, 0.105882354f, 1);
        UpgradedColor = Color.cyan;
        GetGoldColor = Color.yellow;
        GetSetShieldColor = Color.gray;
        HealColor = Color.green;
        CrowdControlColor = Color.yellow;
        GetItemColor = Color.yellow;
        PlayerDamageColor = new Color(0.78431374f, 0.105882354f, 0.105882354f, 1);


        Instance = this;
        // Four rarity colors are appended after any entries already in the serialized list. Index
        // 0 to 3 line up only if that list starts empty.
        RarityColorList.Add(new Color(0, 0.5882353f, 1f, 1f));
        RarityColorList.Add(new Color(0.78431374f, 0.105882354f, 0.105882354f, 1));
        RarityColorList.Add(new Color(1f, 0.24705882f, 0.827451f, 1));
        RarityColorList.Add(new Color(1f, 0.64705884f, 0.0f, 1f));

    }



}
