using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClassSelectManager : MonoBehaviour
{
    private string FilePath;
    private string whichClassFile = "ClassData";
    private string thisName;

    [SerializeField] private Transform SureTransform, TankChar, WarriorChar;
    [SerializeField] private AudioSource aSource;
    [SerializeField] private AudioClip clip;
    bool isAnimating;
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        FilePath = Application.persistentDataPath;
        StartCoroutine(StartTransition());
    }

    private IEnumerator delay()
    {
        isAnimating = true;
        aSource.PlayOneShot(clip);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Game");
    }

    private IEnumerator StartTransition()
    {
        anim.SetTrigger("GoIn");
        isAnimating = true;
        yield return new WaitForSeconds(1.5f);
        anim.SetTrigger("Reset");
        isAnimating = false;
    }

    private IEnumerator Transition(bool goOut)
    {
        isAnimating = true;
        if(goOut) anim.SetTrigger("GoOut");
        else anim.SetTrigger("GoIn");
        yield return new WaitForSeconds(1.5f);
        if (goOut) {
            TankChar.gameObject.SetActive(false);
            WarriorChar.gameObject.SetActive(false);
            SureTransform.gameObject.SetActive(true);
        }

        anim.SetTrigger("Reset");
        isAnimating = false;
    }

    public void firstChar() //tank
    {
        if (isAnimating) return;
        thisName = "Zoomer23";
        StartCoroutine(Transition(true));
    }

    public void secondChar() // melee
    {
        if (isAnimating) return;
        thisName = "Boomer12";
        StartCoroutine(Transition(true));
    }

    public void LockIt()
    {
        using (var fs = new FileStream(Path.Combine(FilePath, whichClassFile), FileMode.Create))
        {
            using (var writer = new StreamWriter(fs))
            {
                writer.Write(thisName);
            }
        }
        
        StartCoroutine(delay());
    }


    public void Regret()
    {
        if (isAnimating) return;
        TankChar.gameObject.SetActive(true);
        WarriorChar.gameObject.SetActive(true);
        SureTransform.gameObject.SetActive(false); 
        StartCoroutine(Transition(false));
    }
}
