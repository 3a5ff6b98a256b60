/*
 * Staff ability with a 5 second cooldown. It sets the player's staff passive flag while it exists
 * and clears it in OnDestroy. A use spawns a comet and a hitbox circle in the shared static
 * container, puts the circle at the mouse with z forced to 0, and passes both to Comet.SetComet.
 * The comet later destroys the circle.
 */
using Unity.VisualScripting;
using UnityEngine;


public class StaffAbility : WeaponAbility
{
    [SerializeField] private Transform Comet;
    [SerializeField] private Transform HitBoxCirle;
    protected override void Start()
    {
        AbilityAnimationTime = 0;
        coolDown = 5;
        GameManager.instance.Player.GetComponent<PlayerStats>().apIncreaseForStaffPassiv = true;

        base.Start();

    }

    protected override void OnAbilityUse()
    {
        base.OnAbilityUse();

        Transform gParent = WeaponsAbilityManager.Instance.WeaponsAbilityStaticContainer;
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Comet cometScript = Instantiate(Comet, gParent).AddComponent<Comet>();
        Transform hitboxCircle = Instantiate(HitBoxCirle, gParent);
        hitboxCircle.position = new Vector3(mousePos.x, mousePos.y, 0);
        cometScript.SetComet(mousePos, hitboxCircle);
    }

    void OnDestroy()
    {
        GameManager.instance.Player.GetComponent<PlayerStats>().apIncreaseForStaffPassiv = false;
    }
}
