/*
 * Fires three penetrating arrows in a fan toward the mouse when the ability triggers, with a 5
 * second cooldown and no animation time. OnAbilityUse runs the base cooldown broadcast first, then
 * builds one far aim point and two copies turned 12 degrees each way about the z axis. Each point
 * goes to ShootAnArrow, which spawns and configures a projectile under the player.
 */
using Unity.VisualScripting;
using UnityEngine;

public class BowAbility : WeaponAbility
{
    protected override void Start()
    {
        coolDown = 5;
        AbilityAnimationTime = 0;
        base.Start();
    }

    protected override void OnAbilityUse()
    {
        base.OnAbilityUse();
        Vector3 spawnPos = GameManager.instance.Player.position;
        int differenzAngle = 12;

        Vector3 normDir = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - spawnPos).normalized;
        Ray ray = new Ray(spawnPos, normDir);
        // Shoot receives a point, not a direction, so the aim is pushed 400 units out along the
        // normalized mouse direction.
        Vector3 dirBundle = ray.GetPoint(400);



        ShootAnArrow(dirBundle);


        // Rotating the whole far point about the z axis gives the side arrows; at 400 units the
        // player's own offset barely shifts the 12 degree spread.
        Vector3 quaternionMinus = Quaternion.AngleAxis(differenzAngle, Vector3.forward) * dirBundle;
        ShootAnArrow(quaternionMinus);

        Vector3 quaternionPlus = Quaternion.AngleAxis(-differenzAngle, Vector3.forward) * dirBundle;
        ShootAnArrow(quaternionPlus);
    }

    private void ShootAnArrow(Vector3 pos)
    {
        Transform projContainer = Instantiate(WeaponEquipAssets.Instance.BowProjectilePf, GameManager.instance.Player);
        projContainer.gameObject.name = "*Shot";
        Projectile projScript = projContainer.GetComponent<Projectile>();
        projScript.SetToPenetrateActive();
        projScript.changeDecaySprite(WeaponEquipAssets.Instance.Arrow);
        projScript.Shoot(pos, 2);
        projScript.SetOwnerObject(GameManager.instance.Player.GetComponent<IDamageable>());

    }
}
