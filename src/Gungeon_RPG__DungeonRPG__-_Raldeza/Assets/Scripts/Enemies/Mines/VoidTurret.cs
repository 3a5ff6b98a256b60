/*
 * A turret that waits 0.8 seconds to arm, then fires a projectile at the player every two seconds.
 * Each shot instantiates the void portal projectile as a child of the turret. It gives the shot a
 * VoidTurretProjectile carrying the damage, the player target, the turret position and the owning
 * enemy set by SetEnemy. Damage equals the dungeon level from EnemyManager. PauseThis and
 * ContinueThis turn firing off and on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class VoidTurret : MonoBehaviour
{
    Transform ThisEnemy;

    int damage;
    float AttackSpeed;
    float LastAttack;

    bool active;

    private void Awake()
    {
        AttackSpeed = 2f;
        // Set one interval in the past so the first shot comes as soon as the turret is armed.
        LastAttack = -AttackSpeed;
        damage = EnemyManager.Instance.getDungeonLvL();
        StartCoroutine(FirstLoad());
    }

    public void SetEnemy(Transform enemy)
    {
        ThisEnemy = enemy;
    }

    public void PauseThis()
    {
        active = false;
    }
    public void ContinueThis()
    {
        active = true;
    }

    IEnumerator FirstLoad()
    {
        yield return new WaitForSeconds(0.8f);
        active = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
            if (Time.time - LastAttack > AttackSpeed)
            {
                Shoot();
                LastAttack = Time.time;
            }
    }

    void Shoot()
    {
        // Parented to the turret, so destroying the turret also removes its live projectiles.
        Transform RockAttackObj = Instantiate(EnemyEnchantedAssets.Instance.VoidPortalProjectile, transform);
        RockAttackObj.gameObject.AddComponent<VoidTurretProjectile>().SetTarget(damage, GameManager.instance.Player, transform.position, ThisEnemy);
        return;
    }
}
