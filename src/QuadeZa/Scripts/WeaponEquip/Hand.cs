/*
 * Fist weapon. LeftControl spawns a hand object under this transform, attaches a HandProjectile
 * started from the player, and hides the hand sprite for one second. HandAbility.empowered arms
 * isEmpowered, and the next hit, whether manual or from DoubleShot, passes it to initShot and
 * clears it. The audio source and sprite live on the "HandWeaponParentPf(Clone)" child and are
 * looked up lazily on the first manual attack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using Random = UnityEngine.Random;

public class Hand : MonoBehaviour, IWeapon
{
    private WeaponParent audioS;
    UIPlayerInventory UiInventory;
    PlayerStats playerStats;
    Transform HandObject;
    Sprite StartSprite;
    SpriteRenderer thisSprite;
    Transform player;
    float lastAttack;
    bool isHitting = false;
    Vector2 lastDir;
    Vector2 StartPos;
    HandProjectile HandWeapon;

    private bool isEmpowered;

    void EmpowerNextShot()
    {
        isEmpowered = true;
    }
    private void Awake()
    {
        HandAbility.empowered += EmpowerNextShot;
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
        StartSprite = WeaponEquipAssets.Instance.HandWeaponStartSprite;
        PlayerStats.DoubleShot += hit;
        UiInventory = GameManager.instance.UiInventory;
        player = GameManager.instance.Player;
        playerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
    }

    /// <summary>
    /// Looked up by child name once, then cached in audioS for later attacks.
    /// </summary>
    private void SetAudioS()
    {
        if (audioS != null) return;
        audioS = transform.Find("HandWeaponParentPf(Clone)").GetComponent<WeaponParent>();
    }

    private void SetSprite()
    {
        if (thisSprite != null) return;
        thisSprite = transform.Find("HandWeaponParentPf(Clone)").GetChild(0).GetComponent<SpriteRenderer>();
    }
    
    void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl) && UiInventory.inventory.opened == false 
                                              &&Time.time-lastAttack> AttackSpeedCalculator.instance.GetAttackSpeed(0) 
                                              && GameManager.instance.getShootLock())
        {
            SetAudioS();
            SetSprite();
            audioS.PlayOneShot(AudioManager.Instance.PlayerFistsSound);
            hit(false);
            lastAttack = Time.time;
        }
    }
    /// <summary>
    /// Expects thisSprite to have been found already by SetSprite. HandObject keeps only the latest
    /// spawn.
    /// </summary>
    void hit(bool isDoubleShot)
    {
        HandObject =  Instantiate(WeaponEquipAssets.Instance.HandObjectPf,transform);
        HandObject.name = "*Shot";
        HandWeapon = HandObject.AddComponent<HandProjectile>();
        HandWeapon.SetOwnerObject(gameObject.GetComponent<IDamageable>());
        HandWeapon.initShot(player,isEmpowered);
        // Clearing the flag after initShot means one empower charge applies to exactly one hit.
        isEmpowered = false;
        HandWeapon.isDoubleShot = isDoubleShot;
        thisSprite.sprite = null;
        StartCoroutine(RespawnSprite());
    }

    /// <summary>
    /// Restores the starting sprite after 1 second. Overlapping hits each start their own restore.
    /// </summary>
    IEnumerator RespawnSprite()
    {
        yield return new WaitForSeconds(1f);
        thisSprite.sprite = StartSprite;
    }

    private void OnDestroy()
    {
        HandAbility.empowered -= EmpowerNextShot;
        PlayerStats.DoubleShot -= hit;
        // Only the most recent hand object is destroyed here.
        if (HandObject == null) return;
         Destroy(HandObject.gameObject);
    }

    public void DestroyThisComponent()
    {
        Destroy(this);
    }
}
