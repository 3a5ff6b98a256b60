/*
 * Holds the prefabs and sprites used by enemy enchant effects, such as portals, auras, bubbles and
 * a hook, behind a static Instance.
 */
using UnityEngine;

public class EnemyEnchantedAssets : MonoBehaviour
{
    [SerializeField] public Transform StunSnareEnchantPf;
    [SerializeField] public Transform VoidPortalPf;
    [SerializeField] public Transform EmptyPfForBehaviours;
    [SerializeField] public Transform VoidPortalProjectile;
    [SerializeField] public Transform EnchantPf;
    [SerializeField] public Transform HealingAura;
    [SerializeField] public Transform FireLine;
    [SerializeField] public Transform ExplosiveArea;
    [SerializeField] public Transform DamageBubble;
    [SerializeField] public Transform Hook;
    public Sprite[] Sprites;
    public Transform BuffingAura;
    public Transform IncreasingPuddle;
    public Transform MagicBubble;
    /// <summary>
    /// Assigned in Awake. A second copy in the scene replaces the first.
    /// </summary>
    public static EnemyEnchantedAssets Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
