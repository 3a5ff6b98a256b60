/*
 * Scene singleton that spawns companion skeletons as its own children, attaching a
 * CompanionSkeleton that follows the player, starts near Pos and lives for the given timer.
 */
using Unity.VisualScripting;
using UnityEngine;

public class SkeletonSpawner : MonoBehaviour
{
    public static SkeletonSpawner Instance { get; private set; }
    [SerializeField] private Transform skeleton;
    
    private Transform player;
    
    private void Awake() => Instance = this;

    private void Start()
    {
        player = GameManager.instance.Player;
    }

    public void SpawnSkeleton(Vector2 Pos, int timer)
    {
        Transform mSkeleton = Instantiate(skeleton, transform);
        mSkeleton.AddComponent<CompanionSkeleton>().SetSpawner(player, timer, Pos);
    }
}
