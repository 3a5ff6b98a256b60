/*
 * Shows a popup only when its id differs from the last one shown. It saves that id so the same
 * popup does not repeat after loading.
 */
using UnityEngine;

public class PopUpManager : MonoBehaviour, ILoadSave
{
    private int currentId;

    public static PopUpManager Instance { get; private set; }

    private void Awake() 
    {
        Instance = this;  
    }

    public void TryToPupUp(int id, string PopUpHeader, string PopUpBody)
    {
        // For example, ids 3, 3, 4, 3 show a popup on the first, third and fourth calls.
        if(id == currentId) {return;}

        currentId = id;

        AnimationUi.Instance.InitUiPopUp(PopUpHeader, PopUpBody);
    }

    public void LoadData(DataToLoadSave data)
    {
       currentId = data.PopUpUiInt;   
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.PopUpUiInt = currentId;
    }
}
