/*
 * Turns a weapon index into the minimum number of seconds between that weapon's attacks. It reads
 * the player's attack speed modifier from the PlayerStats that GameManager holds. Each weapon's
 * Update compares Time.time minus its last attack against this value.
 */
using UnityEngine;

public class AttackSpeedCalculator : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one every weapon uses.
    /// </summary>
    public static AttackSpeedCalculator instance { get; private set; }
    private PlayerStats _playerStats;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        _playerStats = GameManager.instance.playerStats;
    }
    /// <summary>
    /// Index 5 ignores the modifier, and any index outside 0–8 returns 1. The other indexes
    /// subtract half the base times mod, so index 3 with mod 0.2 gives 2.2 − 0.22 = 1.98, and a mod
    /// of 1 halves the base. Needs Start to have run first, since _playerStats is assigned there.
    /// </summary>
    public float GetAttackSpeed(int whichWeapon)
    {
        float mod = _playerStats.getAttackSpeedMod();
        float speed = 1;
        switch (whichWeapon)
        {
            case 0:
                speed = 3;
                speed -= 1.5f * mod;
                return speed;
            case 1:
                speed = 2.4f;
                speed -= 1.2f * mod;
                return speed;
            case 2:
                speed = 1.8f;
                speed -= 0.9f * mod;
                return speed;
            case 3:
                speed = 2.2f;
                speed -= 1.1f * mod;
                return speed;
            case 4:
                speed = 2.9f;
                speed -= 1.45f * mod;
                return speed;
            case 5:
                speed = .5f;
                return speed;
            case 6:
                speed = 2.1f;
                speed -= 1.05f * mod;
                return speed;
            case 7:
                speed = 2.6f;
                speed -= 1.3f * mod;
                return speed;
            case 8:
                speed = 3.4f;
                speed -= 1.7f * mod;
                return speed;
        }

        return speed;
    }
}
