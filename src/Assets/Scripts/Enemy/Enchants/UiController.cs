/*
 * Shows one enchant label just below an enemy: SetController binds the enemy, text and colour and
 * snaps into place, then Update follows the enemy and removes the label once it is gone.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

class UiController : MonoBehaviour
{
    private Transform HoldingObject;
    private TextMeshProUGUI text;
    bool active;

    private void Awake()
    {
        // Assumes the label text sits on the first child of the first child of the prefab.
        text = transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();
    }

    public void SetController(Transform enemy, string whichEnchant, Color enchantColor)
    {
        HoldingObject = enemy;
        text.text = whichEnchant;
        text.color = enchantColor;
        active = true;
        transform.position = new Vector3(HoldingObject.position.x, HoldingObject.position.y - 0.1f);
    }

    private void Update()
    {
        if (!active)
        {
            return;
        }
        if(HoldingObject == null)
        {
            Destroy(gameObject);
        }
        // Destroy only takes effect at the end of the frame, so this repeat check stops the code
        // below from reading the missing enemy.
        if (HoldingObject == null)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(HoldingObject.position.x, HoldingObject.position.y - 0.1f), Time.deltaTime);
        // The label glides at one unit per second; if the enemy gets 0.2 or more ahead, it snaps
        // back under it.
        if(Vector2.Distance(transform.position, new Vector3(HoldingObject.position.x, HoldingObject.position.y - 0.1f)) >= 0.2f)
        {
            transform.position = new Vector3(HoldingObject.position.x, HoldingObject.position.y - 0.1f);
        }
    }
}
