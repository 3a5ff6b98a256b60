/*
 * Reads the whole VersionData file from Application.persistentDataPath when the object wakes and
 * shows its text in this object's TextMeshProUGUI; FileMode.Open throws if the file does not
 * exist.
 */
using System.IO;
using UnityEngine;


public class versionsReader : MonoBehaviour
{
    string FilePath;
    string VersionSaveFile = "VersionData";
    void Awake(){
        FilePath = Application.persistentDataPath;
        ReadVersion();
    }
    private void ReadVersion()
    {
        using (FileStream fileStreamup = new FileStream(Path.Combine(FilePath, VersionSaveFile), FileMode.Open))
        {
            using (StreamReader streamWriter = new StreamReader(fileStreamup))
            {
                GetComponent<TMPro.TextMeshProUGUI>().text = streamWriter.ReadToEnd();
            }
        }
    }
}
