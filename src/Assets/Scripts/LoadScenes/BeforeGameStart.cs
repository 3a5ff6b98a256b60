using System;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BeforeGameStart : MonoBehaviour
{
    private string FilePath;

    [SerializeField] private AudioClip Wed;
    [SerializeField] private string updateServer = "https://updates.example/";
    private string VersionSaveFile = "VersionData";
    private string dataFileName = "DataToSave";
    private string saveNameFile = "NameData";
    private string whichClassFile = "ClassData";

    private async void DownloadVersion()
    {
        try {
            using (var client = new WebClient()) {
                var contents =
                    await client.DownloadStringTaskAsync(
                        updateServer + "Version.txt");
                var parts = contents.Split('.');
                var thisVersion = new Version(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
                writeVersion(thisVersion.getVersion());
            }
        }
        catch (Exception e) {
            Console.WriteLine(e);
            throw;
        }
    }

    private void writeVersion(string text)
    {
        using (var fs = new FileStream(Path.Combine(FilePath, VersionSaveFile), FileMode.Create)) {
            using (var writer = new StreamWriter(fs)) {
                writer.Write("v" + text);
            }
        }
    }

    private async void checkIfOnline()
    {
        try {
            using (var client = new WebClient()) {
                var contents =
                    await client.DownloadStringTaskAsync(
                        updateServer + "CheckStatus.txt");
                switch (Convert.ToInt32(contents)) {
                    case 1:
                        CantConnectScreen();
                        break;
                    case 2:
                        DeleteSave();
                        CantConnectScreen();
                        break;
                    default: break;
                }
            }
        }
        catch {
            CantConnectScreen();
            throw;
        }
    }
    
    private void DeleteSave()
    {
        var path = Application.persistentDataPath;
        File.Delete(Path.Combine(path, dataFileName));
        File.Delete(Path.Combine(path, saveNameFile));
        File.Delete(Path.Combine(path, whichClassFile));
    }

    private void CantConnectScreen()
    {
        SceneManager.LoadScene("CantConnectScreen");
    }

    private void Awake()
    {
        FilePath = Application.persistentDataPath;
        StartCoroutine(OnStartScreenStart());


        checkIfOnline();
        DownloadVersion();
    }

    private System.Collections.IEnumerator OnStartScreenStart()
    {
        yield return new WaitForSeconds(4f);
        gameObject.GetComponent<AudioSource>().PlayOneShot(Wed, 8f);
        yield return new WaitForSeconds(3.0f);
        SceneManager.LoadScene("StartScreen");
    }


    private struct Version
    {
        private int versionNumber;
        private int versionSubNumber;
        private int versionSubSubNumber;

        internal Version zero()
        {
            versionNumber = 0;
            versionSubNumber = 0;
            versionSubSubNumber = 0;
            return this;
        }

        public Version(int versionNumber, int versionSubNumber, int versionSubSubNumber)
        {
            this.versionNumber = versionNumber;
            this.versionSubNumber = versionSubNumber;
            this.versionSubSubNumber = versionSubSubNumber;
        }

        public string getVersion()
        {
            return string.Format("{0}.{1}{2}", versionNumber, versionSubNumber, versionSubSubNumber);
        }
    }
}
