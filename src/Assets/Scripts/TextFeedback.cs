/*
 * Spawns floating text popups over game objects, such as "+ 5 Coins", and removes each one after
 * three seconds. It repositions the popups every frame. Two parallel lists hold each popup's
 * transform and its HoldingObjectInfo at the same index, so every removal must drop both entries
 * at the same spot. Identical texts over one object are merged. The HoldingObjectInfo counters
 * decide which single copy shows an "Nx" prefix, while the other copies are parked off screen.
 * checkDiff stacks different texts over the same object upward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Unity.VisualScripting;

public class TextFeedback : MonoBehaviour
{
    private List<Transform> InitiatedTextList = new List<Transform>();
    private List<HoldingObjectInfo> PositionForInitiatedTextList = new List<HoldingObjectInfo>();
    private Vector3 offset;
    /// <summary>
    /// The popup lifetime in seconds, passed to Action.
    /// </summary>
    private int Time = 3;
    [SerializeField] private Transform TextFeedbackPf;
    /// <summary>
    /// The number of popups whose timer is still running. Update does nothing while it is zero.
    /// </summary>
    private int TextAmount;
    public static TextFeedback Instance { get; private set; }
    void Awake()
    {
        TextAmount = 0;
        offset = Vector3.up * 0.1f; 
        Instance = this;
    }

    /// <summary>
    /// The text is "+ " or "- ", then the formatted amount, the label, and an "s" when plural and
    /// Amount is above 1. An Amount of 0 drops both the sign and the number. For example, Amount 5,
    /// "Coin", SetPlus and plural give "+ 5 Coins".
    /// </summary>
    public void InitFeedback(int Amount, string TextToShow, GameObject FloatingOverObject, bool SetPlus, bool isPlural, Color color)
    {
        TextAmount++;
        string plural = "";
        if(Amount > 1 & isPlural) { plural = "s";}

        Transform info = Instantiate(TextFeedbackPf, transform.GetChild(0)); 
        string StartText = null;

        if(SetPlus) { StartText = "+ " + NumbersDisplayer.Instance.DisplayNumber(Amount) + " " + TextToShow + plural;}
         if(!SetPlus) { StartText = "- " + NumbersDisplayer.Instance.DisplayNumber(Amount) + " " + TextToShow + plural;}
         if(Amount == 0) { StartText = TextToShow + plural;}

        int maxCounter = 1;
        List<string> NameList = new List<string>();
        NameList.Add(StartText);

        // AddComponent runs Awake at once, so the new info subscribes to the shared events before
        // its fields are set.
        HoldingObjectInfo holding = info.AddComponent<HoldingObjectInfo>();

        // Each existing popup over the same object with the same text raises its localCounter.
        // maxCounter ends as the total number of copies, including this one.
        foreach (HoldingObjectInfo infoHold in PositionForInitiatedTextList)
        {
            if(infoHold.holdingObject == FloatingOverObject)
            {
                if(!NameList.Contains(infoHold.StartText))
                {
                    NameList.Add(infoHold.StartText);
                }
                if(infoHold.StartText == StartText)
                {
                    maxCounter++;
                    infoHold.IncreaseCount();
                }
            }
        }

        holding.holdingObject = FloatingOverObject;
        holding.StartText = StartText;
        holding.maxCounterOfThis = maxCounter;
        holding.textFeedBack = this;
        // init broadcasts maxCounter, so every matching copy raises its maxCounterOfThis to that
        // value. For example, two earlier "+ 5 Coins" popups over one enemy had local counts of 2
        // and 1 with a max of 2. They now become 3 and 2 with a max of 3, and this new one has
        // local 1 and max 3.
        holding.init();

        PositionForInitiatedTextList.Add(holding);
        InitiatedTextList.Add(info); 

        info.GetChild(0).GetComponent<TextMeshProUGUI>().text = StartText;
        info.GetChild(0).GetComponent<TextMeshProUGUI>().color = color;
        StartCoroutine(Action(info, Time));
    }

    /// <summary>
    /// Six-argument calls bind to the other overload, because C# prefers the candidate that needs
    /// no default value. This overload is chosen when SetPlus is passed. With duplicationsAllowed
    /// false, it returns early when a popup over the same object already ends with TextToShow.
    /// Crits are drawn in yellow, and the plural "s" is never added.
    /// </summary>
    public void InitFeedback(int Amount, string TextToShow, GameObject FloatingOverObject, bool isCrit, bool duplicationsAllowed, Color color, bool SetPlus = true)
    {
        if(!duplicationsAllowed && PositionForInitiatedTextList.Exists(infoHold => infoHold.holdingObject == FloatingOverObject && infoHold.StartText.EndsWith(TextToShow))) {return;}
        InitFeedback(Amount, TextToShow, FloatingOverObject, SetPlus, false, isCrit ? Color.yellow : color);
    }

    /// <summary>
    /// The two lists are walked in step through i, so every branch must increment i before it
    /// continues.
    /// </summary>
    void Update()
    {
       if(TextAmount <= 0) {return;}
        List<Transform> ListToRemove = new List<Transform>();
        int i = 0;
        foreach (Transform initiatedText in InitiatedTextList) 
        {
            HoldingObjectInfo infoHolding = PositionForInitiatedTextList[i];

           // In Unity a destroyed holder compares equal to null. Its popup is collected here and
           // removed after the loop, because removing items inside the foreach would break the
           // enumeration.
           if(infoHolding.holdingObject == null) //Mark transform object for delete
           { 
                ListToRemove.Add(initiatedText);
                i++;
                continue;
           }
     
          // The copy whose localCounter equals maxCounterOfThis is the one drawn, with an "Nx"
          // prefix. The other merged copies move off screen to (-10,-3,0). In the example above,
          // the copy with local 3 shows "3x + 5 Coins".
          if(infoHolding.localCounter != 1)
          {
            if(infoHolding.localCounter == infoHolding.maxCounterOfThis)
              {
                string StartText = infoHolding.maxCounterOfThis.ToString() + "x " + infoHolding.StartText;
                initiatedText.GetChild(0).GetComponent<TextMeshProUGUI>().text = StartText;
                checkDiff(infoHolding);
                initiatedText.position= infoHolding.holdingObject.transform.position + offset * infoHolding.diffPosCount; 
                i++;
                continue;
             }
                initiatedText.position = new Vector3(-10,-3,0);
                i++;
                continue;
          }

          // A localCounter of 1 with a larger max marks the newest copy of a merged text, so it
          // stays hidden.
          if(infoHolding.maxCounterOfThis > 1) //other Text will take the pos of the first
          {
                initiatedText.position = new Vector3(-10,-3,0);
                i++;
                continue;
          }

          // A single, unmerged popup sits above its holder, raised by offset times its stack
          // position.
          checkDiff(infoHolding);
          initiatedText.position= infoHolding.holdingObject.transform.position + offset * infoHolding.diffPosCount; 
          i++;
        } 

        // IndexOf is looked up for each element because earlier removals shift the indices.
        foreach(Transform transform in ListToRemove)
        {
            int spot = InitiatedTextList.IndexOf(transform);
            InitiatedTextList.RemoveAt(spot); //delete element from the Transform List
            PositionForInitiatedTextList.RemoveAt(spot); //and Holding List
            Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Assigns info a stacking position among different texts over the same holder. It counts the
    /// distinct texts seen so far. The first same-text entry, which may be info itself, that shares
    /// info's diffPosCount sets it to that count. For example, with "+5 Coins" (A) and then "+3 XP"
    /// (B) over one enemy, the count for A is 1. For B, A is a new text, so the count is 2 and B is
    /// drawn two offsets up.
    /// </summary>
    public void checkDiff(HoldingObjectInfo info)
    {
        int maxCounter = 1;
        List<string> NameList = new List<string>();
        NameList.Add(info.StartText);

        foreach (HoldingObjectInfo infoHold in PositionForInitiatedTextList)
        {
            if(infoHold.holdingObject == info.holdingObject)
            {
                if(!NameList.Contains(infoHold.StartText))
                {
                    NameList.Add(infoHold.StartText);
                    maxCounter++;
                } else
                {
                    if(infoHold.diffPosCount == info.diffPosCount) 
                    {
                        info.diffPosCount = maxCounter;  
                        return;
                    }
                }

                
            }
        }
    }

    private IEnumerator Action(Transform initiatedText, int Time)
    {
        yield return new WaitForSeconds(Time);
        DestroyTuple(initiatedText); 
    }

    /// <summary>
    /// TextAmount drops for every timer, even when Update already removed the popup. In that case
    /// the destroyed transform compares equal to null and nothing else happens. Any failed list
    /// removal is caught by the catch.
    /// </summary>
    private void DestroyTuple(Transform FeedBackInformation)
    {

        TextAmount--;
        try
        {
            if(FeedBackInformation == null) {return;}
            int spot = InitiatedTextList.IndexOf(FeedBackInformation);

            InitiatedTextList.RemoveAt(spot); //delete element from the Transform List
            PositionForInitiatedTextList.RemoveAt(spot); //and Holding List
            Destroy(FeedBackInformation.gameObject);
        }catch
        {
            
        }   
    }


}
