/*
 * Runs two workbench actions on a shop screen. Extracting takes an equipment item's extra stat out
 * into a new holder item. Inserting copies a holder's extra stat onto another equipment item. Each
 * public method checks its slots first; on a failed check it shows one of the serialized error
 * markers, and on success it moves items between GeneralItemSlots and shows a finish marker.
 * Markers go through StartError or StartFinish, which hide the other markers of their group and
 * then start messageAnim to show the chosen one for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtractStatMainShop : MonoBehaviour
{
    [SerializeField] private GeneralItemSlot slotToPutInExtract;
    [SerializeField] private GeneralItemSlot slotToTakeOutExtract;
    [SerializeField] private GeneralItemSlot slotToPutInEquipment;
    [SerializeField] private GeneralItemSlot slotToPutInExtraStat;
    [SerializeField] private GeneralItemSlot slotToTakeOutInsert;
    /// <summary>
    /// Indexed by failure case in CheckIfCanExtractItem: 0 means the input has no extra stat, 1 an
    /// empty input slot, 2 an occupied output slot.
    /// </summary>
    [SerializeField] private List<Transform> ErrorMessagesExtract;
    /// <summary>
    /// Indexed by CheckIfCanInsertItem: 0 missing extra-stat item, 1 missing equipment, 2 both
    /// missing, 3 occupied output slot.
    /// </summary>
    [SerializeField] private List<Transform> ErrorMessagesInsert;
    /// <summary>
    /// Index 0 is shown after a successful extract, index 1 after a successful insert.
    /// </summary>
    [SerializeField] private List<Transform> FinishMessages;
    private bool lastErrorMessage = false;
    private Coroutine lastRoutine;
    private bool lastFinishMessage = false;
    private Coroutine lastFinishRoutine;

    public void CheckIfCanExtractItem()
    {
        if (slotToPutInExtract.getThisItem() == null)
        {
            StartError(ErrorMessagesExtract[1]);
            return;
        }
       
        // An empty stats string is treated as the item carrying no extra stat, so there is nothing
        // to extract.
        if (slotToPutInExtract.getThisItem().extraStat.getStatsString() == "")
        {
            StartError(ErrorMessagesExtract[0]);
            return;
        }
        
        if (slotToTakeOutExtract.getThisItem() != null)
        {
            StartError(ErrorMessagesExtract[2]);
            return;
        }
        
        
        // The new holder item carries only its type and the input item's extraStat value.
        var itemToSpawn = new Item
        {
            itemType = Item.Itemtype.ExtraStatsHolder,
            extraStat = slotToPutInExtract.getThisItem().extraStat
        };

        slotToPutInExtract.RemoveItem();
        slotToTakeOutExtract.AddItem(itemToSpawn);
        
        StartFinish(FinishMessages[0]);
    }

    public void CheckIfCanInsertItem()
    {
        // The checks run in sequence and each later match overwrites index, so an occupied output
        // (3) wins over both inputs missing (2), which wins over a single missing input. Example:
        // both inputs empty and output free gives 0, then 1, then 2.
        int index = -1;
        if (slotToPutInExtraStat.getThisItem() == null)
        {
            index = 0;
        }
        
        if(slotToPutInEquipment.getThisItem() == null)
        {
            index = 1;
        }

        if (slotToPutInExtraStat.getThisItem() == null &&
            slotToPutInEquipment.getThisItem() == null)
        {
            index = 2;
        }

        if (slotToTakeOutInsert.getThisItem() != null)
        {
            index = 3;
        }

        if (index != -1)
        {
            StartError(ErrorMessagesInsert[index]);
            return;
        }
        
        var extractStat = slotToPutInExtraStat.getThisItem();
        var equipment = slotToPutInEquipment.getThisItem();

        // The equipment item itself gets the new stat and is moved to the output slot; the holder
        // item is removed and not kept anywhere.
        equipment.extraStat = extractStat.extraStat;
        
        slotToTakeOutInsert.AddItem(equipment);
        slotToPutInEquipment.RemoveItem();
        slotToPutInExtraStat.RemoveItem();
        
        StartFinish(FinishMessages[1]);
    }

    /// <summary>
    /// Hides every finish marker before starting messageAnim on the chosen one, so at most one
    /// finish marker is shown by this call.
    /// </summary>
    private void StartFinish(Transform finishMessage)
    {
        if (lastFinishMessage)
        {
            if (lastFinishRoutine != null)
            {
                StopCoroutine(lastFinishRoutine);
            }

            lastFinishMessage = false;
        }

        foreach (var finishArrow in FinishMessages)
        {
            finishArrow.gameObject.SetActive(false);
        }
        
        lastFinishRoutine = StartCoroutine(messageAnim(finishMessage));
    }
    
    /// <summary>
    /// Hides the markers of both error lists, so a new error replaces any error still visible from
    /// either action.
    /// </summary>
    private void StartError(Transform errorMessage)
    {
        if (lastErrorMessage)
        {
            if (lastRoutine != null)
            {
                StopCoroutine(lastRoutine);
            }

            lastErrorMessage = false;
        }

        foreach (var errorArrow in ErrorMessagesExtract)
        {
            errorArrow.gameObject.SetActive(false);
        }
        
        foreach (var errorMes in ErrorMessagesInsert)
        {
            errorMes.gameObject.SetActive(false);
        }
        
        lastRoutine = StartCoroutine(messageAnim(errorMessage));
    }

    /// <summary>
    /// Shows the marker, waits three seconds of scaled game time, then hides it; lastErrorMessage
    /// is true during that wait.
    /// </summary>
    IEnumerator messageAnim(Transform message)
    {
        lastErrorMessage = true;
        message.gameObject.SetActive(true);
        
        yield return new WaitForSeconds(3f);
        
        message.gameObject.SetActive(false);
        lastErrorMessage = false;
    }
}
