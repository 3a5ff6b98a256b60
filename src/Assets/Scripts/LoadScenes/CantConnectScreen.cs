using System;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CantConnectScreen : MonoBehaviour
{
    [SerializeField] Transform retryingText, CantConnectText, RetryButton;
    [SerializeField] private string updateServer = "https://updates.example/";
    
    private string dataFileName = "DataToSave";
    private string saveNameFile = "NameData";
    private string whichClassFile = "ClassData";
    bool isRetrying;

    private void Awake()
    {
        checkIfOnline();
    }

    public async void checkIfOnline()
    {
        if(isRetrying) return;
        RetryingAnimation();
        try {
            using var client = new WebClient();
            var contents =
                await client.DownloadStringTaskAsync(
                    updateServer + "CheckStatus.txt");
            switch (Convert.ToInt32(contents)) {
                case 0:
                    access();
                    break;
                case 1:
                    CantConnect();
                    break;
                case 2:
                    DeleteSave();
                    CantConnect();
                    break;
            }
        }
        catch {
            CantConnect();
            throw;
        }
    }

    private void access()
    {
        SceneManager.LoadScene("StartAnimation");
    }

    #region TextsShenanigans

    private void RetryingAnimation()
    {
        isRetrying = true;
        RetryButton.gameObject.SetActive(false);
        retryingText.gameObject.SetActive(true);
        CantConnectText.gameObject.SetActive(false);
    }

    private void StopRetryingAnimation()
    {
        isRetrying = false;
        RetryButton.gameObject.SetActive(true);
        retryingText.gameObject.SetActive(false);
        CantConnectText.gameObject.SetActive(true);
    }

    #endregion
    
    private void DeleteSave()
    {
        var path = Application.persistentDataPath;
        File.Delete(Path.Combine(path, dataFileName));
        File.Delete(Path.Combine(path, saveNameFile));
        File.Delete(Path.Combine(path, whichClassFile));
    }
    
    private void CantConnect()
    {
        StopRetryingAnimation();
    }
}
