/*
 * Holds sprite, list and prefab references for entities, such as dead or shadow sprites, pets and
 * skeletons, behind a static lower-case instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class EntitiesAssets : MonoBehaviour
{
    public static EntitiesAssets instance { get; private set; }
    public Sprite DeadDruideSprite;
    public Sprite DeadShadowSprite;
    public Sprite BlurredShadowSprite;
    public Sprite normalShadowSprite;
    public Sprite vulcanicFireProjectileDecay;
    public Sprite PlayerDeadSprite;
    public Sprite PlayerNotDeadSprite;
    public Transform NoInputStompPf;


    [SerializeField] public List<Sprite> Pets = new List<Sprite>();

    [SerializeField] public List<Sprite> NecroMancerSkeleton = new List<Sprite>();
    [SerializeField] public List<Sprite> deadEnemies = new List<Sprite>();
    /// <summary>
    /// Sets instance; the last copy to wake wins.
    /// </summary>
    private void Awake()
    {
        instance = this;

    }
}
