/*
 * Holds the skill projectile parent and the holy stone sprites and prefabs behind a static
 * Instance.
 */
using UnityEngine;

public class SkillsAssets : MonoBehaviour
{
    [SerializeField] public Transform SkillsProjectiles;
    public Sprite HolyStone;
    public Sprite ShieldHolyStone;
    public Sprite KnockBackHolyStone;
    public Transform HolyStoneProjectilePF;
    public Transform HolyStoneShieldPf;
    public Transform HolyStonePf;

    public static SkillsAssets Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
