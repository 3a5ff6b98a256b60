/*
 * Links pairs of doors: when the player enters the trigger, plays the door sound on the parent's
 * AudioSource unless it is already playing, clears projectiles, then moves the player to the
 * paired door's arrival point.
 */
using UnityEngine;

public class DoorPortPoint : MonoBehaviour
{

    /// <summary>
    /// The paired door. The player lands on that door's first child, which MyPos returns, rather
    /// than on its trigger.
    /// </summary>
    [SerializeField] private DoorPortPoint pointToPort;

    private Transform thisPortPos;

    private AudioSource aSource;

    private void Awake()
    {
        thisPortPos = transform.GetChild(0);
        
        aSource = transform.parent.GetComponent<AudioSource>();
    }

    public Vector3 MyPos()
    {
        return thisPortPos.position;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            if (!aSource.isPlaying)
            {
                aSource.PlayOneShot(AudioManager.Instance.openDoorsSound,20);
            }
            
            GameManager.instance.destroyAllProjectiles();
            col.transform.position = pointToPort.MyPos();
        }
    }
}
