/*
 * Moves the assigned transform so it follows the mouse in world space while the mouse drags this
 * object's collider, with z held at zero.
 */
using UnityEngine;

public class DraggingWindowUtil : MonoBehaviour
{
    [SerializeField] private Transform objectToDrag;
    private bool isOnObject;

    private void OnMouseDrag()
    {
        Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        objectToDrag.transform.position = new Vector3(mousePos.x, mousePos.y, 0f);
    }
}
