/*
 * Holds portal, resource-node and herb sprites behind a static Instance.
 */
using UnityEngine;

public class EnviromentAssets : MonoBehaviour
{
    [SerializeField] public Sprite RedPortal;
    [SerializeField] public Sprite EmptyPortal;
    /// <summary>
    /// These array lengths are only defaults; an array serialized in the Inspector replaces them.
    /// </summary>
    public Sprite[] ResourceCow = new Sprite[3];
    public Sprite[] ResourceTree = new Sprite[3];
    public Sprite[] ResourceStone = new Sprite[3];
    public Sprite[] ResourceHerbBlue = new Sprite[2];
    public Sprite[] ResourceHerbRed = new Sprite[2];
    public Sprite[] ResourceHerbYellow = new Sprite[2];
    public Sprite[] ResourceHerbOrange = new Sprite[2];
    public Sprite HerbFarmed;
    public Sprite NoahSprite;
    public static EnviromentAssets Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
