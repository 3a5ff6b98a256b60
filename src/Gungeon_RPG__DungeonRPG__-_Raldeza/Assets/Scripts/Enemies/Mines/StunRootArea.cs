/*
 * A snare area that stuns the Player-tagged object with a value of 2 on contact and then destroys
 * itself, or destroys itself after a timed delay. Awake picks a lifetime of 4 to 9 whole seconds
 * and waits another 0.8 seconds before arming. Contact does nothing until active is set. PauseThis
 * and ContinueThis stop the destroy coroutine and start it again with timeItShouldTake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class StunRootArea : MonoBehaviour
{
    float startingTime;
    float timeSinceStarted;
    float timeItShouldTake;
    Coroutine lastRoutine;
    bool active;

    private void Awake()
    {
        // The int overload excludes 10, so the delay is 4 to 9 seconds.
        int randomSeconds = Random.Range(4, 10);
        timeItShouldTake = randomSeconds;
        lastRoutine = StartCoroutine(destroyThisDelay(randomSeconds, true));
    }

    public void PauseThis()
    {
        active = false;
        StopCoroutine(lastRoutine);
        timeItShouldTake -= (startingTime + timeSinceStarted);
    }
    public void ContinueThis()
    {
        active = true;
        lastRoutine = StartCoroutine(destroyThisDelay(timeItShouldTake, false));
    }

    IEnumerator destroyThisDelay(float time, bool firstload)
    {
        if (firstload) yield return new WaitForSeconds(0.8f);

        active = true;
        timeSinceStarted = 0;

        startingTime = Time.time;
        // From here on, timeItShouldTake holds an absolute end time, not a duration.
        timeItShouldTake = startingTime + time;
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    private void Update()
    {
        // Counts time only while the area is armed and not paused.
        if (active)
            timeSinceStarted += Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && active)
        {
            col.gameObject.GetComponent<PlayerStats>().StunPlayer(2);
            Destroy(gameObject);
        }
    }
}
