/*
 * On player collision, shows the serialized text as blue feedback, or a default hint about opening
 * the door when that text is left empty.
 */
using UnityEngine;

public class DoorWorldDungeon : MonoBehaviour
{
    [SerializeField] private string text = "";

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Player")
        {
            string sendText = "There must be something to open this door...";
            if(text != "")
            {
                sendText = text;
            }
            TextFeedback.Instance.InitFeedback(0, sendText, transform.gameObject, false, false, Color.blue);
        }

    }
}
