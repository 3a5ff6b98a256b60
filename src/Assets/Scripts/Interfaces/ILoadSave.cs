/*
 * Declares loading from a DataToLoadSave and saving into one passed by ref.
 */
using UnityEngine;

public interface ILoadSave
{
    void LoadData(DataToLoadSave data);

    void SaveData(ref DataToLoadSave data);
}
