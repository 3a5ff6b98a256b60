/*
 * Logs the tilemap cell coordinates under the mouse cursor each time the left mouse button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class GetTileOfTileMap : MonoBehaviour
{
    [SerializeField] private Tilemap tilemap;
    private float lastTime, speed;
    private void Awake()
    {
        speed = 1f;
        lastTime = -speed;
    }
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Mouse0)){
            showTile();
        }
    }
    public void showTile()
    {
        Debug.Log(tilemap.WorldToCell(Camera.main.ScreenToWorldPoint(Input.mousePosition)));
    }
}
