/*
 * Runs the tutorial sequence. A first cutscene starts when the player enters this object's own
 * trigger, and further tutorials are raised by TutorialTrigger objects found under TutorialNpcs.
 * Each of these gets a TutorialStruct at the index equal to its trigger's which, with slot 0
 * reserved for the first cutscene. The first cutscene walks an NPC to the player and pans the
 * camera; the camera's onFinish(0) then cancels a polling task whose finally block hands out the
 * first quest. The other tutorials walk their NPC in, wait the trigger's timer, and FinishTutorial
 * adds quests or UI hints.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class TutorialManager : MonoBehaviour, ILoadSave
{
    [SerializeField]
    public List<Transform> tutorialNpcsPf = new List<Transform>();
    /// <summary>
    /// Slot 0 is an empty placeholder, so TutorialTriggers[i] belongs to the trigger whose which is
    /// i.
    /// </summary>
    private List<TutorialStruct> TutorialTriggers = new List<TutorialStruct>();
    private bool firstNpcDone;
    /// <summary>
    /// True while the first NPC is walking toward the player in Update.
    /// </summary>
    private bool firstPart;

    private AudioSource _audioSource;
    [SerializeField]
    private Transform UIArrowForExp;
    [SerializeField]
    private Transform UIArrowForAnima;
    [SerializeField]
    private Transform UIArrowForWeds;
    [SerializeField]
    private Transform LoadSaveNpc;
    [SerializeField]
    private Transform tutorialFirstNpc;
    [SerializeField]
    private Transform TutorialNpcs;
    /// <summary>
    /// Cancelled by FinishTutorial(0) or on quit; cancelling it is what ends the polling delay
    /// awaited in the first cutscene.
    /// </summary>
    private System.Threading.CancellationTokenSource token = new System.Threading.CancellationTokenSource();
    /// <summary>
    /// Set on quit so the finally block of the first cutscene skips adding quests and touching
    /// objects.
    /// </summary>
    private bool onEnd;
    [SerializeField]
    private Transform ExclamationPf;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        CameraRunnerScript.onFinish += FinishTutorial;
        TutorialTrigger.triggered += InitiateTutorial;
        TutorialTriggers.Add(new TutorialStruct());

        // Numbering starts at 1 to match the placeholder at 0. The TutorialStruct constructor
        // writes this number into the trigger's which, and FinishTutorial later uses it as the
        // list index.
        int which = 1;

        foreach (Transform item in TutorialNpcs)
        {
            TutorialTrigger triggerScript = item.GetComponent<TutorialTrigger>();
            Transform tutorialNpc;
            switch (triggerScript.whichDirection)
            {
                case 0:
                    tutorialNpc = Instantiate(tutorialNpcsPf[0], transform);
                    break;
                case 1:
                    tutorialNpc = Instantiate(tutorialNpcsPf[1], transform);
                    break;
                case 2:
                    tutorialNpc = Instantiate(tutorialNpcsPf[2], transform);
                    break;
                default:
                    tutorialNpc = Instantiate(tutorialNpcsPf[3], transform);
                    break;
            }

            TutorialStruct tutorialStruct = new TutorialStruct(triggerScript, which, tutorialNpc);

            // Replaces the constructor's default stop distance of 0.2 with the trigger's own dist.
            tutorialStruct.SetDist(triggerScript.dist);

            TutorialTriggers.Add(tutorialStruct);
            which++;
        }
    }

    void OnDestroy()
    {
        CameraRunnerScript.onFinish -= FinishTutorial;
        TutorialTrigger.triggered -= InitiateTutorial;
    }

    public void LoadData(DataToLoadSave data)
    {
        // Entry 0 is the first cutscene; when it is done, its NPC is removed and this trigger
        // disabled so the cutscene cannot replay.
        firstNpcDone = data.TutorialsComplete[0];
        if (firstNpcDone)
        {
            LoadSaveNpc.gameObject.SetActive(true);
            LoadSaveNpc.GetComponent<SpeechBubbleTrigger>().LoadData(data);
            Destroy(tutorialFirstNpc.gameObject);
            GetComponent<Collider2D>().enabled = false;
            firstPart = false;
        }

        // Entries from 1 on match TutorialTriggers by index, so the saved list must not be longer
        // than TutorialTriggers or the lookup throws.
        for (int i = 1; i < data.TutorialsComplete.Count; i++)
        {
            if (data.TutorialsComplete[i])
            {
                TutorialTriggers[i].Finish();
                Destroy(TutorialTriggers[i].TutorialNpc.gameObject);
            }
        }

        data.TutorialsComplete.Clear();
    }

    void Update()
    {
        if (firstPart)
        {
            // The first NPC walks at 0.4 units per second and stops 0.22 units from the player;
            // stopping starts a six-second wait before the camera pan.
            if (Vector2.Distance(tutorialFirstNpc.position, GameManager.instance.Player.position) >
                0.22f)
            {
                tutorialFirstNpc.position = Vector2.MoveTowards(tutorialFirstNpc.position,
                    GameManager.instance.Player.position, Time.deltaTime * .4f);
            }
            else
            {
                firstPart = false;

                tutorialFirstNpc.GetComponent<Animator>().SetTrigger("Stand");

                StartCoroutine(cameraMove());
            }
        }

        // Slot 0 is skipped. Each active, unfinished NPC walks toward the player until within its
        // own dist, then is deactivated so it stays put.
        for (int i = 0; i < TutorialTriggers.Count; i++)
        {
            if (i != 0 && TutorialTriggers[i].IsActive && !TutorialTriggers[i].isFinished)
            {
                float dist = TutorialTriggers[i].dist;
                if (Vector2.Distance(TutorialTriggers[i].TutorialNpc.position, GameManager.instance.Player.position) >
                    dist)
                {
                    TutorialTriggers[i].TutorialNpc.position = Vector3.MoveTowards(TutorialTriggers[i].TutorialNpc.position,
                        GameManager.instance.Player.position, Time.deltaTime * .4f);
                }
                else
                {
                    TutorialTriggers[i].SetActive(false);
                    TutorialTriggers[i].TutorialNpc.GetComponent<Animator>().SetTrigger("Stand");
                }
            }
        }
    }

    private IEnumerator cameraMove()
    {
        yield return new WaitForSeconds(6f);

        // Pans to this object's first child; when the pan completes, the camera raises
        // onFinish(0), which lands in FinishTutorial.
        Camera.main.GetComponent<CameraRunnerScript>().CameraMotion(transform.GetChild(0).position);
    }

    private void FinishTutorial(int part)
    {
        //if first tutorial
        if (part == 0)
        {
            // make quests for player and teach him how to improve with ui
            QuestsManager.Instance.addQuest(
                new TalkToNpcQuest
                ("Where is Gorgon",
                    "Find and Speak to Gorgon the miner",
                    new List<Item>{
                        new Recipe(
                            CraftingTable.GlobalRecipes[0].Item1,
                            CraftingTable.GlobalRecipes[0].Item2
                        ),
                        new Weapon(0,0,9,0) },
                    35
                ));

            QuestsManager.Instance.addQuest(
                new StartQuest
                ("Protect the town!",
                    "Find the dungeon entrance and find out whats inside!",
                    new List<Item>{
                        new Recipe(
                            CraftingTable.GlobalRecipes[3].Item1,
                            CraftingTable.GlobalRecipes[3].Item2
                        )
                    }
                ));

            firstNpcDone = true;
            LoadSaveNpc.gameObject.SetActive(true);

            // Cancelling makes the delay loop throw within about a second, which runs the finally
            // block in InitiateTutorial to add the talk quest and remove the first NPC.
            token.Cancel();
            gameObject.GetComponent<Collider2D>().enabled = false;
            GameManager.instance.lockAll(false);
            return;
        }

        // For part 1 and above, part equals the trigger's which and so indexes its own struct.
        TutorialStruct ts = TutorialTriggers[part];


        switch (part)
        {
            case (1):
                // make quests for player to buy pots
                string head = "Prepare yourself!";
                string body = "Prepare yourself and buy one upgrade, (Visit the tavern)";
                List<Item> itemsNeeded = new() { new Item { itemType = Item.Itemtype.Healthpot }, new Item { itemType = Item.Itemtype.DamagePotion } };

                Quest q = new BuyQuest(head, body, itemsNeeded, 1);

                QuestsManager.Instance.addQuestAndSelectIt(q);
                break;

            case (3):
                AnimationUi.Instance.InitUiWithoutUnlocked(ts.TutorialUiHead, ts.TutorialUiBody, EnviromentAssets.Instance.NoahSprite, UIArrowForExp);
                break;

            case (4):
                AnimationUi.Instance.InitUiWithoutUnlocked(ts.TutorialUiHead, ts.TutorialUiBody, EnviromentAssets.Instance.NoahSprite, UIArrowForWeds);
                break;

            case (5):
                AnimationUi.Instance.InitUiWithoutUnlocked(ts.TutorialUiHead, ts.TutorialUiBody, EnviromentAssets.Instance.NoahSprite, UIArrowForAnima);
                break;

            // Part 2 and any part above 5 land here, and UI is shown only when the trigger's head
            // text is not empty.
            default:
                // make ui thingy for player
                if (ts.TutorialUiHead != "")
                {
                    AnimationUi.Instance.InitUiWithoutUnlocked(ts.TutorialUiHead, ts.TutorialUiBody, EnviromentAssets.Instance.NoahSprite);
                }
                break;
        }

        // Finish also disables the trigger's collider so the tutorial is not raised again; the NPC
        // is then destroyed outright.
        ts.Finish();
        Destroy(TutorialTriggers[part].TutorialNpc.gameObject);

        ts.thisTrigger.GetComponent<Collider2D>().enabled = false;

        GameManager.instance.lockAll(false);

    }

    public void SaveData(ref DataToLoadSave data)
    {
        // LoadSaveNpc writes its own data first. Entry 0 is then the first cutscene and entry i
        // the struct at index i, the same order LoadData reads.
        data.TutorialsComplete.Clear();
        LoadSaveNpc.GetComponent<SpeechBubbleTrigger>().SaveData(ref data);
        data.TutorialsComplete.Add(firstNpcDone);
        for (int i = 1; i < TutorialTriggers.Count; i++)
        {
            data.TutorialsComplete.Add(TutorialTriggers[i].isFinished);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            InitiateTutorial();
        }
    }

    #region Routines

    private void InitiateTutorial(TutorialStruct tutorialStruct)
    {
        GameManager.instance.lockAll(true);

        // Numbered triggers start at 1, so a which of 0 starts no tutorial.
        if (tutorialStruct.thisTrigger.which == 0)
        {
            return;
        }

        StartCoroutine(TutorialRoutine(tutorialStruct));
    }

    private IEnumerator TutorialRoutine(TutorialStruct tutorialStruct)
    {
        tutorialStruct.TutorialNpc.gameObject.SetActive(true);

        // The NPC appears 2 units from the player in the trigger's direction and Update walks it
        // in. After Timer seconds the tutorial finishes whether or not the NPC has arrived.
        tutorialStruct.TutorialNpc.transform.position =
            GameManager.instance.Player.position + tutorialStruct.Direction * 2;
        tutorialStruct.TutorialNpc.GetComponent<Animator>().SetTrigger("Walk");

        tutorialStruct.SetActive(true);
        StartCoroutine(startExlamationMark());

        yield return new WaitForSeconds(tutorialStruct.Timer);

        FinishTutorial(tutorialStruct.thisTrigger.which);
    }

    private void OnApplicationQuit()
    {
        onEnd = true;
        token.Cancel();
    }

    private IEnumerator startExlamationMark()
    {
        // The mark is parented to the player so it follows them, sits 0.2 units above, and is
        // removed after 1.5 seconds.
        Transform exl = Instantiate(ExclamationPf, GameManager.instance.Player);
        exl.transform.position = GameManager.instance.Player.position + Vector3.up * 0.2f;
        _audioSource.Play();
        yield return new WaitForSeconds(1.5f);
        Destroy(exl.gameObject);
    }

    /// <summary>
    /// Runs the first cutscene. The awaited delay only ends by throwing, so control passes to the
    /// catch and then to finally, where the quest is handed out.
    /// </summary>
    private async void InitiateTutorial()
    {
        //set this trigger off
        gameObject.GetComponent<Collider2D>().enabled = false;

        try
        {
            //first lock everything for player
            GameManager.instance.lockAll(true);

            firstPart = true;
            StartCoroutine(startExlamationMark());
            // first part.
            // put first npc in right position
            tutorialFirstNpc.transform.position =
                GameManager.instance.Player.position + Vector3.up * 2;
            tutorialFirstNpc.GetComponent<Animator>().SetTrigger("Walk");

            //delay for cutscene with cancelation

            await delay(token);

            return;
        }
        catch
        {
            return;
        }
        finally
        {
            // onEnd is true when cancellation came from quitting, and in that case no quest is
            // added.
            if (!onEnd)
            {
                // make quests for player
                string head = "Talk to Iwan";
                string body = "Talk to Iwan and let him explain the quest table to you!";
                List<Item> itemsNeeded = new() { new Item { itemType = Item.Itemtype.CraftingTableRepairHammer } };

                Quest q = new TalkToNpcQuest(head, body, itemsNeeded, 33);

                QuestsManager.Instance.addQuestAndSelectIt(q);
                AnimationUi.Instance.InitUi("First quest", "You have gotten your first quest from Noah, Hovering over it on the top right will show you what to do", EnviromentAssets.Instance.NoahSprite);
                Destroy(tutorialFirstNpc.gameObject);
                firstNpcDone = true;
                LoadSaveNpc.gameObject.SetActive(true);
            }
        }
    }

    private async Task delay(System.Threading.CancellationTokenSource token)
    {
        int timer = 0;
        // Polls the token once a second, counting seconds, and throws when cancelled, so awaiting
        // it ends only with an exception.
        while (!token.IsCancellationRequested)
        {
            timer++;
            await Task.Delay(System.TimeSpan.FromSeconds(1));
        }

        throw new TaskCanceledException($"Cancled After {timer} seconds");
    }

    #endregion

}

/// <summary>
/// A reference type held both in TutorialTriggers and in the trigger's thisStruct, so changes made
/// through either are seen by both.
/// </summary>
public class TutorialStruct
{
    public float dist;
    public Transform TutorialNpc;
    public string TutorialUiHead;
    public string TutorialUiBody;
    public int Timer;
    public Vector3 Direction;
    public TutorialTrigger thisTrigger;

    public bool IsActive;
    public bool isFinished;
    public void SetActive(bool isActive)
    {
        IsActive = isActive;
    }

    public void Finish()
    {
        IsActive = false;
        isFinished = true;
        thisTrigger.GetComponent<Collider2D>().enabled = false;
    }

    public TutorialStruct() { }
    /// <summary>
    /// Copies the trigger's texts and timer and numbers the trigger. It maps whichDirection 0, 1, 2
    /// and any other value to down, up, right and left, hides the NPC until its tutorial starts,
    /// and links the trigger back so its enter event can pass this object.
    /// </summary>
    public TutorialStruct(TutorialTrigger thisTrigger, int which, Transform tutorialNpc)
    {
        this.thisTrigger = thisTrigger;
        TutorialUiHead = thisTrigger.UiAnimationHead;
        TutorialUiBody = thisTrigger.UiAnimationBody;
        Timer = thisTrigger.timerOfTutorial;
        thisTrigger.which = which;
        IsActive = false;
        TutorialNpc = tutorialNpc;
        switch (this.thisTrigger.whichDirection)
        {
            case (0):
                Direction = Vector3.down;
                break;
            case (1):
                Direction = Vector3.up;
                break;
            case (2):
                Direction = Vector3.right;
                break;
            default:
                Direction = Vector3.left;
                break;
        }
        // Default stop distance, replaced by SetDist in TutorialManager.Awake.
        dist = .2f;
        TutorialNpc.gameObject.SetActive(false);
        isFinished = false;
        TutorialNpc.GetComponent<SpeechBubbleTrigger>().Text = thisTrigger.TutorialNpcTalk;
        thisTrigger.thisStruct = this;
    }

    public void SetDist(float dist)
    {
        this.dist = dist;
    }
}
