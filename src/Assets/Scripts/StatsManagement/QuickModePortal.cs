/*
 * Lets the player switch to quick mode by colliding with this object, but only when the player's
 * stats allow the mode change. Every frame the same check opens or closes the portal visually,
 * enabling the animator with the open sprite or disabling it with the closed one. On a permitted
 * collision it turns normal mode off and then calls the linked portal's PortPlayer. With normal
 * mode off, PortPlayer uses the fast-mode destination and the quick-mode music.
 */
using UnityEngine;

public class QuickModePortal : MonoBehaviour
{
    private PlayerStats playerStats;
    [SerializeField] private Portal portal;
    [SerializeField] private Sprite openPortalSprite;
    [SerializeField] private Sprite closedPortalSprite;

    SpriteRenderer spriteRenderer;
    Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = closedPortalSprite;
        playerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
    }
    private void ActivatePortal(bool isQuickMode)
    {
        if (isQuickMode)
        {
            anim.enabled = true;
            spriteRenderer.sprite = openPortalSprite;
        }
        else
        {
            anim.enabled = false;
            spriteRenderer.sprite = closedPortalSprite;

        }
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform.tag == "Player")
        {
            if (playerStats.TryChangeMode())
            {
                // Must run before PortPlayer, which reads the mode to choose the destination and
                // the music.
                GameManager.instance.changeNormalMode(false);
                portal.PortPlayer();
            }
            else
            {
                // A feedback count of 0 is passed, so only the message text is shown.
                TextFeedback.Instance.InitFeedback(0, "Can't enter if Dungeon Level was never reached!", gameObject, false, false, Color.red);

            }
        }

    }
    private void Update()
    {
        if (playerStats.TryChangeMode())
        {
            ActivatePortal(true);
        }
        else
        {
            ActivatePortal(false);
        }
    }
}
