/*
 * Tracks one floating text popup: the object it hovers over, its text, and two counters. The
 * counters let identical popups over the same object agree on how many copies exist. The static
 * events are shared by every instance, and each handler acts only when both the text and the
 * holder match. Raising maxCounterOfThis on init and on IncreaseCount, and lowering it when a copy
 * is destroyed, keeps all matching copies in step.
 */
using UnityEngine;

public class HoldingObjectInfo : MonoBehaviour
{
    public TextFeedback textFeedBack; 

    public GameObject holdingObject { get; set; } 
    public string StartText;
    /// <summary>
    /// This copy's position among identical ones. It is 1 for the newest copy and goes up each time
    /// a later copy arrives.
    /// </summary>
    public int localCounter = 1;
    public int maxCounterOfThis = 1; 
    public int diffPosCount = 1; 

    public delegate void OnFeedbackDestroy(string text, GameObject holdingObject);
    public static event OnFeedbackDestroy destroyFeedback;

    public delegate void OnInitFeedback(string text, GameObject holdingObject, int max);
    public static event OnInitFeedback initFeedback;


    void Awake()
    {
        initFeedback += checkUsed;
        destroyFeedback += DestroyedOne;
    }

    public void init()
    {
        initFeedback?.Invoke(StartText, holdingObject, maxCounterOfThis);
    }

    void DestroyedOne(string Text, GameObject holding)
    {
        if(Text == StartText && holding == holdingObject)
        {
            maxCounterOfThis--;
        }
    }

    void checkUsed(string Text, GameObject holding, int max)
    {
        if(Text == StartText && holding == holdingObject && max > maxCounterOfThis)
        {
            maxCounterOfThis = max;
        }
    }

    /// <summary>
    /// The broadcast happens before unsubscribing, so the remaining copies lower their max. The
    /// copy with the next-highest localCounter then becomes the visible one.
    /// </summary>
    void OnDestroy()
    {
        destroyFeedback?.Invoke(StartText, holdingObject);
        initFeedback -= checkUsed;
        destroyFeedback -= DestroyedOne;
    }

    public void IncreaseCount()
    {
        localCounter++;
        initFeedback?.Invoke(StartText, holdingObject, maxCounterOfThis);
    }

    void Update() 
    {

        
    }

}
