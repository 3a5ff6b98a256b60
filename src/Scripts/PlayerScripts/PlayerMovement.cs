/*
 * Moves the 2D player from raw keyboard axes, and also from timed dashes, recoil impulses and
 * movement locks that other systems raise through static events. Update reads input, the movement
 * speed percent and the animation and audio state each frame, and FixedUpdate applies the motion
 * with Rigidbody2D.MovePosition, so movementVector and IsAutoMove are the state the two share. A
 * lock counter decides whether input moves the player, so every lock has to be paired with an
 * unlock. Event handlers are attached in Start and detached in OnDestroy. Save and load only
 * record whether a game was started and place the player at a spawn point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour, ILoadSave
{
    public Vector2 movementVector;
    private Rigidbody2D rb;
    public Vector2 LookDir;
    private bool canMove;
    /// <summary>
    /// Works as a counter, not a flag: each LockMove(true) needs its own LockMove(false), e.g. a
    /// stun plus a recoil gives 2, and one release leaves 1, still locked.
    /// </summary>
    public int moveLock;
    // ^ if bigger then 0 -> cant move; can move again when 0
    private AudioSource thisAudio;
    private Animator anim;
    /// <summary>
    /// When true, FixedUpdate multiplies walking speed by 1.2; dashes are not affected.
    /// </summary>
    public bool MovementSpeedIncreaseForSwordPassive;

    public delegate void HitAWall();
    public static event HitAWall onWallHit;

    /// <summary>
    /// Base walk speed in world units per second; Update recalculates it from the stats' movement
    /// speed percent.
    /// </summary>
    private float speed = 0.7f;
    private PlayerStats playerStats;
    private int msMod;
    /// <summary>
    /// While true, FixedUpdate moves along autoMoveVector and ignores both input and the lock
    /// counter.
    /// </summary>
    private bool IsAutoMove = false;
    private Vector2 autoMoveVector = new Vector2();

    /// <summary>
    /// Locks or unlocks movement, inventory and shooting together; an open inventory is closed on
    /// both lock and unlock calls.
    /// </summary>
    public void lockAll(bool lockIt)
    {
        LockMove(lockIt);
        PlayerInventory playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        if (playerInventory.opened)
        {
            playerInventory.CloseInventory();
        }
        playerInventory.LockInventory(lockIt);
        GameManager.instance.LockShoot(lockIt);
    }
    public void LockMove(bool move)
    {
        if (move) 
        {  
            moveLock++; 
        }
        else { moveLock--; }
        if (moveLock > 0) 
        { 
            canMove = false;
        }
        else
        {
            canMove = true;
        }
    }

    private void Start()
    {
        // These are static events that outlive this object, so every subscription here is removed
        // again in OnDestroy.
        WeaponAbility.usedWeaponAbility += autoMove;
        anim = this.GetComponent<Animator>();
        thisAudio = GetComponent<AudioSource>();
        moveLock = 0;
        msMod = 0;
        playerStats = this.gameObject.GetComponent<PlayerStats>();
        canMove = true;
        Staff.OnShoot += OnShoot;
        HandProjectile.OnHit += OnHit;
        EnemiesCatcher.hitAwall += StopAutoMove;
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnDestroy()
    {
        WeaponAbility.usedWeaponAbility -= autoMove;
        Staff.OnShoot -= OnShoot;
        HandProjectile.OnHit -= OnHit;
        EnemiesCatcher.hitAwall -= StopAutoMove;
    }

    private void OnShoot(Vector2 dir)
    {
        // Recoil lock of 0.15 s in total; ShootAction's second wait becomes 0.
        StartCoroutine(ShootAction(0.15f));
        // The impulse is scaled by mass, so the velocity change is 13 units opposite dir whatever
        // the body's mass.
        rb.AddForce(dir * -13 * rb.mass, ForceMode2D.Impulse);
    }
    private void OnHit(Vector2 dir)
    {
        StartCoroutine(ShootAction(1));
        rb.AddForce(dir * -1 * rb.mass, ForceMode2D.Impulse);
    }
    /// <summary>
    /// Keeps movement locked for about length seconds and zeroes the velocity after 0.15 s so the
    /// pushback slide stops; lengths at or below 0.15 end right after the first wait.
    /// </summary>
    private IEnumerator ShootAction(float length)
    {
        LockMove(true);
        yield return new WaitForSeconds(0.15f);
        rb.velocity = Vector2.zero;
        yield return new WaitForSeconds(length - 0.15f);
        LockMove(false);
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        switch (col.transform.tag)
        {
            case "Collision":
                onWallHit?.Invoke();
                break;
            case "StopsSpear":
                onWallHit?.Invoke();
                break;
        }
    }
    public void autoMove(float time, Vector2 dir)
    {
        autoMoveVector.x = dir.x;
        autoMoveVector.y = dir.y;
        StartCoroutine(AutoMoveTimer(time));
    }
    /// <summary>
    /// Only the main blow gun starts a dash. The direction is the mouse position relative to the
    /// screen centre, mapped to -1..1 per axis; e.g. the mouse at three quarters of the width gives
    /// x = 0.75 × 2 - 1 = 0.5.
    /// </summary>
    private void autoMove(float time, int whichWeapon)
    {
        if (whichWeapon == (int)UsableWeapons.MAIN_BLOW_GUN)
        {
            autoMoveVector.x = Mathf.Clamp(Input.mousePosition.x / Screen.width * 2 - 1, -1, 1);
            autoMoveVector.y = Mathf.Clamp(Input.mousePosition.y / Screen.height * 2 - 1, -1, 1);
            StartCoroutine(AutoMoveTimer(time));
        }
    }

    private IEnumerator AutoMoveTimer(float time)
    {
        IsAutoMove = true;
        yield return new WaitForSeconds(time);
        IsAutoMove = false;
    }
    /// <summary>
    /// Ends a dash early when EnemiesCatcher reports a wall.
    /// </summary>
    private void StopAutoMove()
    {
        IsAutoMove = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            SceneManager.LoadScene("Scenes/Game");
            
        }
        // During a dash no input is read, so movementVector keeps its last value.
        if (IsAutoMove) return;
        if (!canMove)
        {
            anim.SetFloat("XAxis", LookDir.x);
            anim.SetFloat("YAxis", LookDir.y);
            anim.SetBool("IsMoving", false);

            if (thisAudio.isPlaying)
            {
                thisAudio.Stop();
            }

            return;
        }

        // Speed is only recalculated when the percent changes, e.g. 20 gives 0.7 + 0.7 × 0.2 =
        // 0.84.
        if (playerStats.getMovementSpeedMod() != msMod)
        {
            msMod = playerStats.getMovementSpeedMod();
            float mod = msMod / 100f;
            speed = 0.7f + (0.7f * mod);
        }
        



        // Raw axes give only -1, 0 or 1, with no smoothing.
        movementVector.x = Input.GetAxisRaw("Horizontal");
        movementVector.y = Input.GetAxisRaw("Vertical");

       
        anim.SetFloat("XAxis", movementVector.x);
        anim.SetFloat("YAxis", movementVector.y);
        // When idle, the animator faces the last movement direction.
        if (movementVector == Vector2.zero)
        {

            anim.SetFloat("XAxis", LookDir.x);
            anim.SetFloat("YAxis", LookDir.y);
            anim.SetBool("IsMoving", false);
        }
        

        if (movementVector != Vector2.zero)
        {
            anim.SetBool("IsMoving", true);
            LookDir.x = movementVector.x;
            LookDir.y = movementVector.y;
            thisAudio.clip = AudioManager.Instance.PlayerMovementAudio;
            // Lets the current step sound finish instead of restarting it every frame.
            if (thisAudio.isPlaying)
            {
                return;
            }
            thisAudio.PlayOneShot(AudioManager.Instance.PlayerMovementAudio);
        }
        else if (thisAudio.isPlaying)
        {
            thisAudio.Stop();
        }
    }
    private void FixedUpdate()
    {
        if (IsAutoMove)
        {
            anim.SetFloat("XAxis", autoMoveVector.x);
            anim.SetFloat("YAxis", autoMoveVector.y);
            anim.SetBool("IsMoving", true);
            // A dash moves at double walk speed, 1.4 at base; with both axes non-zero it drops to
            // 1.4 / 1.5 ≈ 0.93 along the normalized direction.
            float autoMoveSpeed = speed * 2f;
            if (autoMoveVector.x != 0 && autoMoveVector.y != 0)
            {
                autoMoveSpeed = (speed * 2f) / 1.5f; 
               
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed time step.
            rb.MovePosition(rb.position + autoMoveVector.normalized * (autoMoveSpeed * Time.deltaTime));
            return;
        }

        if (!canMove) return;

        float S = speed;
        // Raw diagonal input has length √2 ≈ 1.41, and dividing by 1.5 makes a diagonal step about
        // 0.94 of a straight one.
        if (movementVector.x != 0 && movementVector.y != 0)
        {
            S = speed / 1.5f;
        }

        if (MovementSpeedIncreaseForSwordPassive) 
        {
            S = S * 1.2f;
        }

        // movementVector is not normalized here, unlike the dash path.
        rb.MovePosition(rb.position + movementVector * (S * Time.deltaTime));
    }

    public void LoadData(DataToLoadSave data)
    {
        // Once any save has run, started is true and the player is placed at this fixed spawn
        // point.
        if (data.started)
        {
            transform.position = new Vector3(0.363f, 2.145f);
        }
        
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.started = true;
    }
}
