/*
 * Moves a pet to the third pet slot and grants the player a random buff on a fixed cycle through
 * the BuffsManager. RandomAction waits, picks one of four buffs, starts it for 19 s and schedules
 * itself again 20 s later. Meanwhile Update measures how long the current wait has run, so
 * SaveData can store the remaining time. LoadData sets a flag that stops Start from beginning a
 * fresh cycle; the pet instead resumes with the saved buff after the saved delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SupportPet : MonoBehaviour
{
    BuffsManager buffManager;
    Transform myPosition;
    UnityEngine.AI.NavMeshAgent agent;
    private int BuffTime;
    private int TimeBetweenBuffs;
    int timeLeftSupportPet;
    bool loaded;
    float startingTimer;
    bool CountingUp;
    BuffType lastBuff;
    Coroutine lastRoutine;
    Vector2 lastPos;
    private void Awake()
    {
        BuffTime = 19;
        TimeBetweenBuffs = 20;
        buffManager = GameManager.instance.buffManager;
    }
    void Start()
    {
        myPosition = GameManager.instance.petsPositions[2];
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        agent.speed = .5f;
        agent.updateUpAxis = false;
        agent.updateRotation = false;
        buffManager = GameManager.instance.buffManager;
        lastPos = myPosition.position;
        agent.Warp(GameManager.instance.Player.position);
        agent.SetDestination(myPosition.position);
        if (loaded)
        {
            loaded = false;
            return;
        }
        // A new game gets its first buff after 1 s.
        StartCoroutine(RandomAction(1, false));
    }
    public void StopBuffs()
    {
        buffManager.StopBuffs();
    }
    void Update()
    {
        // startingTimer only counts while RandomAction is waiting.
        if (CountingUp)
        {
            startingTimer += Time.deltaTime;
        }
        if (Vector2.Distance(transform.position, myPosition.position) > 2)
        {
            agent.Warp(myPosition.position);
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
            return;
        }
        if (Vector2.Distance(transform.position, lastPos) <= .05f)
        {
            lastPos = myPosition.position;
            agent.SetDestination(lastPos);
        }
    }

    /// <summary>
    /// With overrideBuff true, the saved lastBuff is kept and started for TimeBetweenBuffs, and the
    /// next wait uses timeLeftSupportPet instead of 20 s.
    /// </summary>
    private IEnumerator RandomAction(float timer, bool overrideBuff)
    {
        CountingUp = true;
        startingTimer = 0;

        yield return new WaitForSeconds(timer);
        if (!overrideBuff) {
            List<BuffType> possibleBuffs = new List<BuffType>();
            possibleBuffs.Add(BuffType.Damage);
            possibleBuffs.Add(BuffType.Heal);
            possibleBuffs.Add(BuffType.Immortal);
            possibleBuffs.Add(BuffType.Shield);
            // Random.Range with int bounds excludes the upper bound, so each of the four buffs has
            // the same chance.
            lastBuff = possibleBuffs[Random.Range(0, possibleBuffs.Count)];
        }

        AudioManager.Instance.PetsAudio.PlayOneShot(AudioManager.Instance.OnChangeBuffSound);

        if (!overrideBuff) {
            buffManager.InitBuff(lastBuff, BuffTime);
            CountingUp = false;
            lastRoutine = StartCoroutine(RandomAction(TimeBetweenBuffs, false));
            yield break;
        }
        CountingUp = false;
        buffManager.InitBuff(lastBuff, TimeBetweenBuffs);
        lastRoutine = StartCoroutine(RandomAction(timeLeftSupportPet, false));
    }
    public void LoadData(DataToLoadSave data)
    {
        loaded = true;

        lastBuff = data.whichBuffSupportPet;
        timeLeftSupportPet = data.TimeLeftSupportPet;
        lastRoutine = StartCoroutine(RandomAction(timeLeftSupportPet, true));
    }
    public void SaveData(ref DataToLoadSave data)
    {
        data.whichBuffSupportPet = lastBuff;
        // A save made 7.6 s into a wait truncates to 7, so 20 - 7 = 13 s is stored.
        data.TimeLeftSupportPet = TimeBetweenBuffs - (int)startingTimer;
    }
}
