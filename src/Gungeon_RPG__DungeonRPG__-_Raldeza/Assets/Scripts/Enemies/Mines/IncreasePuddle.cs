/*
 * Makes a damaging puddle that grows and ramps up its damage while the Player-tagged object stands
 * in it, then shrinks once it leaves. Trigger enter and exit switch between the increasing and
 * decreasing states. Update scales the transform and calls TickDmg each frame. When the scale
 * drops below the value saved in Awake, CheckIfReset snaps it back and returns to idle, where
 * damage goes back to the value from SetDamage.
 */
using UnityEngine;

public class IncreasePuddle : MonoBehaviour {
    float tickCooldown = 0.5f;

    enum State {
        isIncreasing,
        isIdle,
        isDecreasing
    }
    State thisState;

    float lastTick;
    int startingDmg = 0;
    int realDmg = 0;

    Vector2 startingLocalScale;

    IDamageable toDamage;

    private void Awake() {
        thisState = State.isIdle;
        // Starting one cooldown in the past lets the first tick land as soon as the player enters.
        lastTick = -tickCooldown;
        startingLocalScale = transform.localScale;
    }

    public void SetDamage(int dmg) {
        startingDmg = dmg;
        realDmg = startingDmg;
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "Player") {
            thisState = State.isIncreasing;
            toDamage = col.GetComponent<IDamageable>();
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            thisState = State.isDecreasing;
            toDamage = null;
        }
    }

    void Update() {
        CheckIfReset();
        switch (thisState) {
            case State.isIncreasing:
                TickDmg(true);
                transform.localScale += new Vector3(0.1f, 0.1f, 0.1f) * Time.deltaTime;
                break;
            case State.isIdle:
                realDmg = startingDmg;
                break;
            case State.isDecreasing:
                TickDmg(false);
                transform.localScale -= new Vector3(0.2f, 0.2f, 0.2f) * Time.deltaTime;
                break;
        }
    }

    void CheckIfReset() {
        if (transform.localScale.x < startingLocalScale.x) {
            thisState = State.isIdle;
            transform.localScale = startingLocalScale;
        }
    }

    void TickDmg(bool increase) {
        if (Time.time - lastTick > tickCooldown) {
            if (toDamage != null) {
                toDamage.takeDamage(realDmg, -1);
                if (!increase) {
                    realDmg -= startingDmg / 5;
                }
                else {
                    // With startingDmg 20, each tick inside adds 2. Integer division makes the
                    // step 0 when startingDmg is below 10.
                    realDmg += startingDmg / 10;
                }
                
            }
            // lastTick advances even with no target, so the cooldown keeps running while the
            // puddle shrinks.
            lastTick = Time.time;
        }
    }

}
