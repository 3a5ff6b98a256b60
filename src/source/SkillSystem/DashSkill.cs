/*
 * Adds a Space-bound dash. ActivateThis looks up the player's Rigidbody2D and PlayerMovement, and
 * the cooldown shrinks with each upgrade. The PlayerDash coroutine locks normal movement and sets
 * a fixed dash velocity, which Update re-applies every frame for 0.2 seconds. The coroutine then
 * stops the player and unlocks movement.
 */
using System.Collections;
using UnityEngine;

public class DashSkill : Skill
{
    private int DashCooldown = 5;
    private Rigidbody2D playerRb;
    private PlayerMovement playerMovement;
    private bool isDashing;
    private Vector2 dashPoint;
    private UiAbility setAbility;
    

    protected override void ActivateThis(bool fromLoad)
    {
        base.ActivateThis(fromLoad);
        playerRb = Player.GetComponent<Rigidbody2D>();
        playerMovement = Player.GetComponent<PlayerMovement>();
        MaxUpgrades = 4;
        // Cooldown is 6 minus the upgrade level: level 1 gives 5, and level 4 (the maximum) gives
        // 2.
        DashCooldown = 6 - whichUpgrade;
        setAbility = skillsManager.UiAbilities[0];
        setAbility.SetAbility(DashCooldown, SlotsAssets.Instance.abilitiesIconsSprite[1], Id, KeyCode.Space, fromLoad);
    }
    
    protected override void OnUpgrade()
    {
        DashCooldown = 6 - whichUpgrade;
        setAbility.UpgradeAbility(DashCooldown);
    }

    protected override int getMaxUpgrades()
    {
        return 4;
    }

    public override string getToolTip()
    {
        return whichUpgrade == 0
            ? "Dashes (its pretty cool)."
            : isSkilled()
                ? "Dashes (its pretty cool).\nCooldown: " + DashCooldown + "\nFully Upgraded!"
                : "Dashes (its pretty cool).\nCooldown: " +DashCooldown + "\nOn Upgrade: " + "\nCd: " +DashCooldown + " >" + (DashCooldown - 1);
    }

    void Update() {
        if (!isActive) return;
        if (isDashing) {
            // The velocity is re-applied each frame so other movement code cannot override it
            // mid-dash.
            playerRb.velocity = dashPoint;
        }

        if (!setAbility.getOnCooldown() && Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(PlayerDash());
            setAbility.SetOnCooldown();
        }
    }

    IEnumerator PlayerDash() {
        isDashing = true;
        playerMovement.LockMove(true);
        Vector2 direction = GameManager.instance.Player.position;
        Vector2 dir = playerMovement.LookDir;
        Ray2D ray = new Ray2D(direction, dir);
        // Ray2D normalizes its direction, so this is the look direction normalized. A zero look
        // direction gives zero velocity. dashPoint is that unit vector scaled to speed 2.
        Vector2 goTo = (ray.GetPoint(.4f) - direction).normalized;
        dashPoint = goTo * 2;
        yield return new WaitForSeconds(0.2f);
        isDashing = false;
        playerMovement.LockMove(false);
        playerRb.velocity = Vector2.zero;
    }
}
