/*
 * Moves a thrown object toward the mouse point read at Start, at 0.5 units per second, then waits
 * 3 seconds and destroys it. Non-player damageables it touches are recorded. Each frame, including
 * the 3 second wait, each recorded one's parent Enemy is warped to the navmesh point nearest the
 * object, dragging them along.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

internal class NunChuckThrow : MonoBehaviour
{
    private List<Transform> pullToMiddleList = new List<Transform>();
    private Vector2 targetPos;
    private bool isMoving;

    private void Start()
    {
        isMoving = true;
        targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void Update()
    {
        // Iterating a copy lets OnTriggerEnter2D add entries without breaking the loop; destroyed
        // transforms compare equal to null and are skipped.
        foreach (Transform t in new List<Transform>(pullToMiddleList))
        {
            if (t == null) { continue; }

            if (t.parent.GetComponent<Enemy>() != null)
            {
                t.parent.GetComponent<Enemy>().agent.Warp(GetNavMesh.instance().getNearestNavMesh(transform.position));
            }
        }


        if (isMoving)
        {
            // Within 0.01 units the flight ends; clearing isMoving keeps the pull coroutine from
            // starting twice.
            if (Vector3.Distance(transform.position, targetPos) <= 0.01f)
            {
                StartCoroutine(PullAnim());
                isMoving = false;
                return;
            }
            transform.position = Vector2.MoveTowards(transform.position, targetPos, 0.5f * Time.deltaTime);

        }


    }

    private IEnumerator PullAnim()
    {
        yield return new WaitForSeconds(3f); //the time the enemies getting bullied to the middle
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.GetComponent<IDamageable>() != null)
        {
            Debug.Log(col);
            if (!col.gameObject.GetComponent<IDamageable>().isPlayer())
            {
                pullToMiddleList.Add(col.transform);
            }
        }
    }


}
