/*
 * Raises the static triggered event with its linked TutorialStruct when an object tagged Player
 * enters its collider; TutorialManager fills in which and thisStruct.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public int which;
    public string TutorialNpcTalk;
    public int timerOfTutorial;
    public int whichDirection;
    public TutorialStruct thisStruct;
    public float dist;
    public static event OnTrigger triggered;
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            triggered?.Invoke(thisStruct);
        }
    }

    public string UiAnimationHead = "";
    public string UiAnimationBody = "";

    public delegate void OnTrigger(TutorialStruct tutorialStruct);

}
