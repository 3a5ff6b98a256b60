/*
 * Shows an NPC speech bubble when the player enters a trigger around it and hands the bubble to
 * the manager's coroutine on exit. Entering raises the static triggered event with the NPC id and
 * plays a talk sound. The first visit also raises TalkOnce. The talked flag is saved for each
 * positive id, so TalkOnce does not repeat after loading.
 */
using UnityEngine;

public class SpeechBubbleTrigger : MonoBehaviour, ILoadSave
{
    public delegate void OnTalk();
    public static event OnTalk TalkOnce;
    AudioSource aSource;

    public delegate void OnTriggered(int _npcId);
    public static event OnTriggered triggered;

    [SerializeField] public string Text;
    [SerializeField] private float offset;
    [SerializeField] private int id;

    private bool talked;
    [SerializeField] private string thisName = null;
    [SerializeField] private string title = null;
    private CircleCollider2D cc;
    private Transform thisSpeechBubble;

    void Awake()
    {     
        // Id 0 is refused because save data is indexed by id and skipped for ids of 0 and below.
        if(id == 0) {throw new System.Exception("Please add a id thats greater than 0 to save data correctly");}

        aSource = this.gameObject.GetComponent<AudioSource>(); 

        // An existing CircleCollider2D is used as it is. Otherwise a trigger collider is added,
        // with a larger radius for id -1.
        if(GetComponent<CircleCollider2D>() != null) {return;}
        cc = this.gameObject.AddComponent<CircleCollider2D>();
        cc.isTrigger = true;
        if(id == -1) 
        {
            cc.radius = 0.5f;
        } else 
        {
            cc.radius = 0.4f;
        }
        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            triggered?.Invoke(id);

            if(!aSource.isPlaying)
            {
                aSource.PlayOneShot(AudioManager.Instance.VillagerTalkSound,20);
            }

            if(talked == false) 
            {
                switch(id)
                {
                    // Id -1 never raises TalkOnce or sets talked.
                    case -1:
                    break;
                    case 0:
                    break;
                    default:
                    TalkOnce?.Invoke();
                    talked = true;
                    break;
                }
            }

            // This local variable hides the field. It holds the field's text with *name* replaced
            // by the player's name.
            string Text = getNameIncludedText();

            thisSpeechBubble = SpeechBubbleManager.instance.initSpeechBubble(Text, transform, offset, thisName, title);
        }
    }

    private string getNameIncludedText()
    {
        return Text.Replace("*name*", GameManager.instance.PlayerName);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // The coroutine runs on this component, so it stops if the NPC is destroyed. OnDestroy
            // then removes the bubble directly.
            StartCoroutine(SpeechBubbleManager.instance.SpeechBubbleAction(thisSpeechBubble,1));
        }
    }

    void OnDestroy()
    {
        if(thisSpeechBubble == null) {return;}
        Destroy(thisSpeechBubble.gameObject);
    }

    public void LoadData(DataToLoadSave data)
    {
        if(id <= 0) {return;}
        // VillagersTalkedTo must have an entry at every positive id in use.
        talked = data.VillagersTalkedTo[id];
    }

    public void SaveData(ref DataToLoadSave data)
    {
        if(id <= 0) {return;}
        data.VillagersTalkedTo[id] = talked;
    }
}
