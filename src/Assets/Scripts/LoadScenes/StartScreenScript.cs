using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreenScript : MonoBehaviour
{
    [SerializeField] private AudioSource aSource;
    [SerializeField] private AudioClip clip;
    [SerializeField] private Button but;
    [SerializeField] private Image img;
    [SerializeField] private NameInputManager NameInputManager;

    private string FilePath;
    private string saveNameFile = "NameData";
    private string whichClassFile = "ClassData";
    [SerializeField] private Animator anim;

    private void Awake()
    {
        FilePath = Application.persistentDataPath;
        NameInputManager.gameObject.SetActive(false);
    }

    public void StartGame()
    {
        Destroy(img);
        Destroy(but);
        CheckSave();
    }

    public void StartForNameInput()
    {
        StartCoroutine(transition());
    }

    private IEnumerator delay()
    {
        aSource.PlayOneShot(clip);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Game");
    }

    private IEnumerator transition()
    {
        anim.SetTrigger("Go");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("ChooseAClass");
    }

    private void CheckSave()
    {
        if (File.Exists(Path.Combine(FilePath, saveNameFile))) {
            if (File.Exists(Path.Combine(FilePath, whichClassFile))) {
                StartCoroutine(delay());
                return;
            }
            StartCoroutine(transition());
            return;
        }
        NameInputManager.gameObject.SetActive(true);
    }
}
