/*
 * Runs the ritual countdown. Portal entry hides the exit portal, locks options, shows the UI and
 * starts the timer. EndTimer undoes all of this and, on success, has the enemy pay out.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

public class BigDungeonManager : MonoBehaviour
{
    [SerializeField] BigDungeonEnemy thisEnemy;
    [SerializeField] Transform BigDungeonUi;
    [SerializeField] Transform LootUi;
    [SerializeField] public Transform pressEToPort;

    Transform Portal;
    TextMeshProUGUI timerText;
    public Transform afterPortLocation;
    Coroutine lastTimer;
    private void Awake()
    {
        // Relies on child order: child 2 is the exit portal and child 0 is where players land. The
        // leave component is added at runtime and given this manager.
        Portal = transform.GetChild(2);
        Portal.AddComponent<BigDungeonLeavePortal>().bdM = this;
        afterPortLocation = transform.GetChild(0);
        BigDungeonPortal.onEnter += StartTimer;
        timerText = BigDungeonUi.GetChild(1).GetComponent<TextMeshProUGUI>();
    }

    public void SpawnPortal()
    {
        Portal.gameObject.SetActive(true);
    }

    void StartTimer()
    {
        Portal.gameObject.SetActive(false);
        InOptionsModeManager.Instance.LockOptions(true);
        BigDungeonUi.gameObject.SetActive(true);
        LootUi.gameObject.SetActive(true);
        lastTimer = StartCoroutine(TimerCounter(30));
    }

    /// <summary>
    /// Each link shows its number, waits a second and starts the next. Starting at 30, it shows 30
    /// down to 0 and ends one second after 0, about 31 seconds in all. lastTimer keeps the newest
    /// link so EndTimer can stop the chain.
    /// </summary>
    IEnumerator TimerCounter(int time)
    {
        timerText.text = time.ToString();
        int newTime = time - 1;
        yield return new WaitForSeconds(1);
        if (time <= 0)
        {
            EndTimer(true);
            yield break;
        }
        lastTimer = StartCoroutine(TimerCounter(newTime));
    }

    public void EndTimer(bool success)
    {
        InOptionsModeManager.Instance.LockOptions(false);
        GameManager.instance.destroyAllProjectiles();
        if (success)
        {
            thisEnemy.PayOut();
        }
        if(lastTimer != null)
            StopCoroutine(lastTimer);
        BigDungeonUi.gameObject.SetActive(false);
        LootUi.gameObject.SetActive(false);
    }
}
