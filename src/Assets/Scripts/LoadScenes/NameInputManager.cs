using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NameInputManager : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject ErrorName;
    private string FilePath;
    private string saveNameFile = "NameData";
    private string whichClassFile = "ClassData";

    private void Awake()
    {
        ErrorName.SetActive(false);
        FilePath = Application.persistentDataPath;
    }

    private IEnumerator transition()
    {
        anim.SetTrigger("Go");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("ChooseAClass");
    }


    public void SetName(string name)
    {
        Debug.Log(name);
        if (name == "" || name.Length < 3 || name.Contains(" ") || name.Length > 10) {
            StartCoroutine(delay());
            return;
        }

        using (var fs = new FileStream(Path.Combine(FilePath, saveNameFile), FileMode.Create)) {
            using (var writer = new StreamWriter(fs)) {
                writer.Write(name);
            }
        }

        if (File.Exists(Path.Combine(FilePath, whichClassFile)))
            SceneManager.LoadScene("Game");
        StartCoroutine(transition());
    }

    IEnumerator delay()
    {
        ErrorName.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        ErrorName.SetActive(false);
    }
}
