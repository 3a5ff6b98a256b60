/*
 * A portal that reports the player entering and leaving its trigger through static events. On
 * PressedE it raises entered with its hard-mode flag and then moves the player to its first child.
 * A hard-mode portal stays locked, with an empty sprite and no animation, until EnemyManager
 * reports dungeon level 10 or more.
 */
using UnityEngine;

public class AfterPortal : MonoBehaviour
{
    public delegate void OnPortalEnter(bool hardMode);
    public static event OnPortalEnter entered;

    public delegate void OnEnteredThisTrigger(AfterPortal portal);
    public static event OnEnteredThisTrigger enteredTrigger;
    
    public delegate void OnExitedThisTrigger(AfterPortal portal);
    public static event OnExitedThisTrigger exitedTrigger;
    public Transform portLocation;

    [SerializeField] private bool isHardModePortal;

    /// <summary>
    /// Guards the unlock so the red sprite and animator are switched on once, not every frame.
    /// </summary>
    private bool isHardModeEnabled;

    private void Awake()
    {
        if (isHardModePortal)
        {
            GetComponent<Animator>().enabled = false;
        }
        portLocation = transform.GetChild(0);
    }

    private void Update()
    {
        if (!isHardModePortal)
        {
            return;
        }

        // Below level 10 the locked look is reapplied every frame. On reaching level 10 it flips
        // to the unlocked look once.
        if (EnemyManager.Instance.getDungeonLvL() < 10)
        {
            GetComponent<SpriteRenderer>().sprite = EnviromentAssets.Instance.EmptyPortal;
            isHardModeEnabled = false;
            GetComponent<Animator>().enabled = false;
        }
        else
        {
            if (!isHardModeEnabled)
            {
                isHardModeEnabled = true;
                GetComponent<SpriteRenderer>().sprite = EnviromentAssets.Instance.RedPortal;
                GetComponent<Animator>().enabled = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.tag == "Player")
        {
            // Passes this portal so listeners can tell which portal the player is standing at.
            enteredTrigger?.Invoke(this);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.tag == "Player")
        {
            exitedTrigger?.Invoke(this);
        }
    }

    public void PressedE()
    {
        // At dungeon level 9 or below, a hard-mode portal only shows a red message and moves
        // nothing. Otherwise listeners are notified before the player is moved.
        if (isHardModePortal && EnemyManager.Instance.getDungeonLvL() < 10)
        {
            TextFeedback.Instance.InitFeedback(0,"You have to defeat the first boss!", gameObject, false, false, Color.red);
        }
        else
        {
            entered?.Invoke(isHardModePortal);
            GameManager.instance.Player.position = portLocation.position;
        }
    }
}
