/*
 * Shows a sign panel while the player is in the trigger and hides it on exit. The header goes into
 * the panel's third child and the body into its second, using the inspector strings.
 */
using TMPro;
using UnityEngine;

public class OrientationSign : MonoBehaviour
{
    [SerializeField] private Transform Ui;

    private TextMeshProUGUI HeaderText;
    private TextMeshProUGUI BodyText;

    [SerializeField] private string headerString;
    [SerializeField] private string bodyString;

    private void Awake()
    {
        HeaderText =Ui.GetChild(2).GetComponent<TextMeshProUGUI>();
        BodyText =Ui.GetChild(1).GetComponent<TextMeshProUGUI>();
    }
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            // The text is filled in before the panel is shown, so it never appears with the
            // previous sign's strings.
            HeaderText.text = headerString;
            BodyText.text = bodyString;
            Ui.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Ui.gameObject.SetActive(false);
        }
    }
}
