using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Only the latest bubble is tracked. The previous one is removed on a 2 second delay rather than
/// right away.
/// </summary>
public class SpeechBubbleManager : MonoBehaviour
{
    public static SpeechBubbleManager instance { get; private set; } //singelton instance

    [SerializeField] private Transform speechBubblePf; // speech bubble prefab
    private Transform lastSpeechBubble; // previous speech bubble to destroy

    [SerializeField] private Transform speechBubbleContainer; // container so that speech bubbles arent parented to anything and have the same scale no matter what
    
    //instantiate Singelton
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// creates new speech bubble at given location
    /// </summary>
    /// <param name="text">the text to display in the bubble</param>
    /// <param name="HoldingObject">the object to "hold" the speechbubble, mainly for the position of it</param>
    /// <param name="name">the name of speechbubble holder</param>
    /// <param name="title">the title of speechbubble holder</param>
    /// <returns>transform of new speechbubble</returns>
    public Transform initSpeechBubble(string text, Transform HoldingObject, float offset, string name, string title)
    {
        
        if (lastSpeechBubble != null){
            // The old bubble stays visible next to the new one for these 2 seconds.
            StartCoroutine(SpeechBubbleAction(lastSpeechBubble, 2)); //destroy previous speechbubble
        }


        Transform newSpeechBubble = Instantiate(speechBubblePf, speechBubbleContainer); //new speechbubble

        // Expects the prefab layout: child 0/0 is the text, 1/0 the name, 1/1 the title.
        TextMeshProUGUI speechBubTextMesh = newSpeechBubble.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();

        //set speechbubble holder name and title
        TextMeshProUGUI EntityName = newSpeechBubble.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI EntityTitle = newSpeechBubble.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>();
        EntityName.text = name;
        EntityTitle.text = title;
        
        // Example: a holder at y=3 with offset 0.5 puts the bubble at y=3.55.
        newSpeechBubble.transform.position = HoldingObject.position + Vector3.up * (offset + 0.05f); //position speechbubble on top of holder (offset is the size of sprite)
        // z is forced to 0 regardless of the holder's depth.
        newSpeechBubble.transform.position = new Vector3(newSpeechBubble.transform.position.x, newSpeechBubble.transform.position.y, 0);

        speechBubTextMesh.text = text;
        lastSpeechBubble = newSpeechBubble; //set last speechbubble to be destroyed
        return newSpeechBubble;
    }


    /// <summary>
    /// Corountine that destroys given speechbubble given timer seconds if it wasnt deleted before!
    /// </summary>
    /// <param name="speechbubbleToDestoy">the speechbubble to destroy</param>
    /// <param name="timer">seconds to wait until speechbubble get destroyed</param>
    /// <returns>corutine ready to be executed for each speech bubble created</returns>
    public IEnumerator SpeechBubbleAction(Transform speechbubbleToDestoy, int timer)
    {
        yield return new WaitForSeconds(timer);
        // The bubble may already be destroyed elsewhere, and a destroyed object compares equal to
        // null in Unity.
        if(speechbubbleToDestoy != null)
        {
            Destroy(speechbubbleToDestoy.gameObject);
        }
    }
}
