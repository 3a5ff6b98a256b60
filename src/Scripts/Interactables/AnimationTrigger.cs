/*
 * Each time an object tagged Player enters this trigger, shows a pop-up through AnimationUi with
 * the serialized title, description and sprite.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
    [SerializeField] private string whatIsTriggering;
    [SerializeField] private string TriggerDescription;
    [SerializeField] private Sprite TriggerShow;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
            AnimationUi.Instance.InitUiWithoutUnlocked(whatIsTriggering, TriggerDescription,
                TriggerShow);
    }
}
