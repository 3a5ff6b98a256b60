/*
 * Sends a hook out from the hooker toward a target along a straight line, stopping at a point two
 * units away. If the Player-tagged object touches the hook, the player is moved to the hooker's
 * position and stunned, and the hook is destroyed. SetHook must run before Update moves the hook,
 * since pointToHook is otherwise the zero vector.
 */
using UnityEngine;

public class SingleTargetHook : MonoBehaviour, IPausable {
    Transform hooker;
    Transform target;
    Vector2 pointToHook;
    bool pause = false;

    public void SetHook(Transform hooker, Transform target){
        this.hooker = hooker;
        this.target = target;
        transform.position = hooker.position;
        Vector3 direction = (target.position - transform.position).normalized;
        transform.right = direction;
        Ray2D raydir = new Ray2D(hooker.position, direction);
        // The point lies two units along the direction from the hooker. The hook moves there at
        // 0.8 units per second and then stays put.
        pointToHook = raydir.GetPoint(2);
    }

    void hookTarget(){
        GameManager.instance.Player.position = hooker.position;
        // The int overload of Random.Range excludes the upper bound, so the stun value is 1 to 5.
        GameManager.instance.Player.GetComponent<PlayerStats>().StunPlayer(Random.Range(1, 6));
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if(col.tag == "Player"){
            hookTarget();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (pause) return;
        transform.position = Vector2.MoveTowards(transform.position, pointToHook , 0.8f * Time.deltaTime);
    }

    public void OnPause() {
        pause = true;
    }

    public void OnContinue() {
        pause = false;
    }
}
