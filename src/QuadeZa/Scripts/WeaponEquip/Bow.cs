/*
 * Fires arrow projectiles toward the mouse while LeftControl is held, spaced by cooldown index 3
 * (base 2.2) from AttackSpeedCalculator. A manual shot plays the bow sound and updates lastAttack.
 * The static PlayerStats.DoubleShot event also calls shoot with its own flag, and that path
 * neither plays a sound nor resets the cooldown.
 */
using UnityEngine;

public class Bow : MonoBehaviour, IWeapon
{
    public float lastAttack;
    private WeaponParent audioS;
    private UIPlayerInventory UiInventory;

    private void Awake()
    {
        audioS = GetComponentInParent<WeaponParent>();
        // This is a static event, so OnDestroy must remove the handler or the event would keep
        // calling a destroyed component.
        PlayerStats.DoubleShot += shoot;
    }

    public void ChangeLastAttack(float lastAttack)
    {
        this.lastAttack = lastAttack;
    }

    public float GetLastAttack()
    {
        return lastAttack;
    }

    void Start()
    {
        UiInventory = GameManager.instance.UiInventory;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl) && UiInventory.inventory.opened == false 
                                              && Time.time - lastAttack > AttackSpeedCalculator.instance.GetAttackSpeed(3)
                                              && GameManager.instance.getShootLock())
        {
            audioS.PlayOneShot(AudioManager.Instance.PlayerBowSound);
            shoot(false);
            lastAttack = Time.time;
        }
    }

    void shoot(bool isDoubleShot)
    {
        // The projectile is parented to the player transform. Shoot gets the mouse's world point,
        // and ownership goes to the player's IDamageable so the player is credited.
        var arr = Instantiate(WeaponEquipAssets.Instance.BowProjectilePf, GameManager.instance.Player);
        arr.gameObject.name = "*Shot";
        Vector3 dirWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        var arrow = arr.GetComponent<Projectile>();
        arrow.isDoubleShot = isDoubleShot;
        arrow.changeDecaySprite(WeaponEquipAssets.Instance.Arrow);
        arrow.Shoot(dirWorld, 1);
        arrow.SetOwnerObject(GameManager.instance.Player.GetComponent<IDamageable>());
    }

    private void OnDestroy()
    {
        PlayerStats.DoubleShot -= shoot;
    }

    public void DestroyThisComponent()
    {
        Destroy(this);
    }
}
