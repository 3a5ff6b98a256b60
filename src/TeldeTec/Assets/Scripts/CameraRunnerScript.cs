/*
 * Drives the main camera. It normally eases toward the player and keeps either the day or the
 * night child on the player, parking the other at a fixed spot. CameraMotion switches it to a
 * scripted pan toward a point; on arrival it waits three seconds and raises onFinish with 0.
 * EnemyManager.OnChange flips between day and night, which also sets the player light intensity,
 * and save data stores that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraRunnerScript : MonoBehaviour, IResetable, ILoadSave
{
    #region Privates

    private Transform player;
    private Transform night;
    private Transform day;
    [SerializeField]
    private LayerMask inputLayerMask;
    /// <summary>
    /// Starting position of the night child, reused as the parking spot for whichever of day or
    /// night is not in use.
    /// </summary>
    private Vector3 away;
    [SerializeField] UnityEngine.Rendering.Universal.Light2D PlayerLight;
    #endregion

    [SerializeField] float dampTime;
    /// <summary>
    /// Camera z used by both the pan and the follow path, so neither changes depth from -10.
    /// </summary>
    private int fix = -10;


    public bool isDay { get; set; }

    public static event OnCameraFinish onFinish;

    void Awake()
    {
        EnemyManager.OnChange += ChangeDay;

        // Child 0 is taken as night and child 1 as day, so the hierarchy order must match.
        night = transform.GetChild(0);
        day = transform.GetChild(1);

        away = night.position;
        isDay = true;

        Camera.main.eventMask = inputLayerMask;
    }

    private void ChangeDay()
    {
        isDay = !isDay;

        if (isDay)
        {
            PlayerLight.intensity = 1f;
        }
        else
        {
            PlayerLight.intensity = .7f;
        }
    }

    void Start()
    {
        player = GameManager.instance.Player;
        transform.position = player.transform.position;
        if (isDay)
        {
            day.position = player.transform.position;
            night.position = away;
        }
        else
        {
            night.position = player.transform.position;
            day.position = away;
        }
    }

    private bool cameraMoving;
    private Vector2 movetowards;
    bool goOut;

    /// <summary>
    /// Toggles the player's trigger flag rather than setting it; LateUpdate toggles it again on
    /// arrival, so the pair restores the original value.
    /// </summary>
    public void CameraMotion(Vector2 moveTowards)
    {
        GameManager.instance.Player.GetComponent<BoxCollider2D>().isTrigger =
            !GameManager.instance.Player.GetComponent<BoxCollider2D>().isTrigger;
        movetowards = moveTowards;
        cameraMoving = true;
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(3f);
        goOut = false;
        onFinish?.Invoke(0);
    }

    private Vector3 velocity = Vector3.zero;

    void LateUpdate()
    {
        // During the three-second wait after a pan, the camera neither follows nor pans.
        if (goOut)
        {
            return;
        }


        if (cameraMoving)
        {
            // Arrival within 0.1 units ends the pan. The pan moves at 0.3 units per second, so a
            // 3-unit pan takes about 10 seconds.
            if (Vector2.Distance(transform.position, movetowards) <= 0.1f)
            {
                cameraMoving = false;
                goOut = true;
                GameManager.instance.Player.GetComponent<BoxCollider2D>().isTrigger =
                    !GameManager.instance.Player.GetComponent<BoxCollider2D>().isTrigger;
                StartCoroutine(delay());
                return;
            }
            else
            {
                transform.position = Vector3.MoveTowards(new Vector3(transform.position.x,
                                    transform.position.y, fix), new Vector3(movetowards.x, movetowards.y, fix),
                                    Time.deltaTime * 0.3f);
            }
        }
        else
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(player.position.x,
            player.position.y, fix), ref velocity, dampTime);


            if (isDay)
            {
                day.position = player.transform.position;
                night.position = away;
            }
            else
            {
                night.position = player.transform.position;
                day.position = away;
            }
        }


    }

    public void ResetThis()
    {
        ChangeDay();
    }

    public void StandartStats()
    {
    }

    public void LoadData(DataToLoadSave data)
    {
        // Stores the inverse so that ChangeDay flips it back to the saved value and also applies
        // the matching light intensity.
        isDay = !data.isDay;
        ChangeDay();

    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.isDay = isDay;
    }
    public delegate void OnCameraFinish(int part);
}
