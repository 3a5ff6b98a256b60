/*
 * Magic staff. With LeftControl held and cooldown index 1 (base 2.4) elapsed, it spawns a staff
 * projectile under this transform aimed at the mouse. The projectile is owned by the nearest
 * IDamageable up the hierarchy, which Awake resolves. Every shot, including DoubleShot ones,
 * raises the static OnShoot event with the unit direction from the staff to the mouse. Audio is
 * looked up lazily on the "StaffParentPf(Clone)" child.
 */
using Unity.VisualScripting;
using UnityEngine;

public class Staff : MonoBehaviour, IWeapon
{
    UIPlayerInventory UiInventory;
    public float lastAttack;
    WeaponParent audioS;
    private IDamageable objectHoldingMe;
    public delegate void ShootAction(Vector2 dir);

    /// <summary>
    /// Static, so subscribers hear shots from every Staff instance.
    /// </summary>
    public static event ShootAction OnShoot;
    void Awake()
    {
        PlayerStats.DoubleShot += shoot;
        UiInventory = GameManager.instance.UiInventory;
        objectHoldingMe = transform.GetComponentInParent<IDamageable>();
    }

    private void SetAudioS()
    {
        if (audioS != null) return;
        // Looked up by child name once, then cached in audioS.
        audioS = transform.Find("StaffParentPf(Clone)").GetComponent<WeaponParent>();
    }
    public void ChangeLastAttack(float lastAttack)
    {
        this.lastAttack = lastAttack;
    }

    public float GetLastAttack()
    {
        return lastAttack;
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl) && UiInventory.inventory.opened == false
                                              && Time.time - lastAttack > AttackSpeedCalculator.instance.GetAttackSpeed(1)
                                              &&GameManager.instance.getShootLock())
        {
            SetAudioS();
            audioS.PlayOneShot(AudioManager.Instance.PlayerStaffSound);
            shoot(false);
            lastAttack = Time.time;
        }
    }
    void shoot(bool isDoubleShot)
    {
        var arr = Instantiate(WeaponEquipAssets.Instance.StaffShootPf, transform);
        arr.gameObject.name = "*Shot";
        Vector3 dirWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The direction is measured from this transform, while Shoot below receives the raw mouse
        // world point.
        Vector2 dir = (dirWorld - transform.position).normalized;
        OnShoot?.Invoke(dir);

        var arrow = arr.GetComponent<Projectile>();
        arrow.isDoubleShot = isDoubleShot;
        arrow.IsStaff();
        arrow.Shoot(dirWorld, -1);
        arrow.SetOwnerObject(objectHoldingMe);
        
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
