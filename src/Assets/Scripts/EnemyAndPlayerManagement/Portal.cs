/*
 * Moves the player into the dungeon when the player touches this trigger. It raises the static
 * OnEnter event, relocates the player and then clears all projectiles. Relocation shows a popup
 * with the dungeon level, plays the portal sound and requests background music. In normal mode the
 * destination is the enemy manager's current spawn location; otherwise it is the serialized
 * fast-mode location. Other scripts, such as the quick-mode portal, call PortPlayer directly,
 * which skips both the event and the projectile clearing.
 */
using UnityEngine;

public class Portal : MonoBehaviour, IResetable
{
    public delegate void PortalEnter();
    /// <summary>
    /// Raised before the player is moved, so subscribers still see the player at the old position.
    /// </summary>
    public static event PortalEnter OnEnter;

    [SerializeField] private ResetNpc _resetNpc;

    private AudioSource thisAudio;
    [SerializeField] private Transform PortallocationFastMode;
    private Transform actualLocation;
    private void Awake()
    {
        thisAudio = GetComponent<AudioSource>();

    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            EnterPortal();
        }
    }
    public void EnterPortal()
    {
        OnEnter?.Invoke();
        PortPlayer();
        GameManager.instance.destroyAllProjectiles();
    }
    public void PortPlayer()
    {

        // The popup's second line mentions anima only when the reset NPC holds a positive amount;
        // otherwise it is an empty string.
        if(_resetNpc.anima > 0)
        {
            AnimationUi.Instance.InitUiPopUp(string.Format("Dungeon - LvL: {0}", EnemyManager.Instance.getDungeonLvL()), string.Format("{0} Anima on reset", _resetNpc.anima));
        }
        else
        {
            AnimationUi.Instance.InitUiPopUp(string.Format("Dungeon - LvL: {0}", EnemyManager.Instance.getDungeonLvL()), "");
        }

        thisAudio.PlayOneShot(AudioManager.Instance.PortalSound);
        if (EnemyManager.Instance.isBoss)
        {
            AudioManager.Instance.PlayBackgroundClip(AudioManager.Instance.BossDungeonBG);
        }
        // Checked after the boss check, so when both apply the quick-mode track is requested last.
        if (!GameManager.instance.GetNormalMode())
        {
            AudioManager.Instance.PlayBackgroundClip(AudioManager.Instance.QuickModeBG);
        }

        // The destination depends on the mode flag, so any mode change must happen before this
        // call.
        Transform playerTransform = GameManager.instance.Player;
        if (GameManager.instance.GetNormalMode())
        {
            playerTransform.position = EnemyManager.Instance.thisSpawnLocation.position;
        }
        else
        {
            playerTransform.position = PortallocationFastMode.position;
        }
    }

    public void ResetThis()
    {
        GameManager.instance.destroyAllProjectiles();
    }
    public void StandartStats()
    {
        return;
    }
}
