/*
 * Keeps up to ten prompts, for interactables the player stands near, in a fixed array. It shows
 * the highest-indexed prompt in the prompt text and the key-hold UI. Each Send method claims the
 * next free slot in round-robin order. It stores the prompt text with a flag that says whether the
 * requirement is met: player level, dungeon level, anima or attack speed. It then refreshes the
 * display and returns the slot id. Callers keep that id to query with CompareInteractable and to
 * release the slot with RemoveInteractable.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractableUi : MonoBehaviour, IResetable
{
    /// <summary>
    /// Each entry holds the prompt text and whether the action is allowed. A null entry means the
    /// slot is free. The size of ten is repeated in ResetThis and in the wrap-around of each Send
    /// method.
    /// </summary>
    private Tuple<string, bool>[] InteractableInformation = new Tuple<string, bool>[10]; //save into what player encounterd
    /// <summary>
    /// The slot handed out last. It starts at -1 so the first claim lands on 0.
    /// </summary>
    private int InteractableId;
    /// <summary>
    /// The index of the displayed prompt, or -1 after StandartStats.
    /// </summary>
    private int ActiveInteractable;
    private PlayerStats playerStats;
    private PlayerInventory playerInventory;

    [SerializeField] private Transform HoldKeyUI;
    [SerializeField] private TextMeshProUGUI InteractableText;

    public static InteractableUi Instance { get; private set; }

    private void Awake() 
    {
        StandartStats();

        Instance = this;
    }

    /// <summary>
    /// Clears every slot and resets the ids, so the next claim starts again at 0.
    /// </summary>
    public void ResetThis()
    {
        for(int i = 0; i < 10; i++)
        {
            InteractableInformation[i] = null;
        }

        StandartStats();
    }

    public void StandartStats()
    {
        ActiveInteractable = -1;
        InteractableId = -1;
        UpdateInteractable();
    }

    /// <summary>
    /// The player components are cached here. Any Send call that checks level, anima or attack
    /// speed therefore needs Start to have run first.
    /// </summary>
    void Start()
    {
        playerStats = GameManager.instance.Player.GetComponent<PlayerStats>();
        playerInventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
    }

    /// <summary>
    /// True when id is the displayed prompt, whether or not its requirement is met.
    /// </summary>
    public bool PlayerIsOnThisInteractable(int id)
    {
        if(id == -1) {return false;}
        return id == ActiveInteractable;
    }

    /// <summary>
    /// Like PlayerIsOnThisInteractable, but also false when the slot holds a prompt whose flag is
    /// false. A locked prompt therefore cannot be acted on.
    /// </summary>
    public bool CompareInteractable(int id)
    {
        if(id == -1) {return false;}
        if(InteractableInformation[id] != null && InteractableInformation[id].Item2 == false) {return false;}
        return id == ActiveInteractable;
    }

    /// <summary>
    /// The last non-null entry in array order wins, so a prompt in slot 7 hides one in slot 2. When
    /// every slot is empty, ActiveInteractable keeps its previous value and the placeholder text
    /// hides the key UI.
    /// </summary>
    private void UpdateInteractable()
    {
        int i = 0;
        int j = 0;
        string Text = "Zirp Zirp";

        foreach (Tuple<string, bool>  tuple in InteractableInformation)
        {
            if(tuple != null)
            {
                Text = tuple.Item1;
                ActiveInteractable = i;
                j++;
            }
            i++;
        }
        
        InteractableText.text = Text;

        // The placeholder text means no prompt is stored.
        if(InteractableText.text == "Zirp Zirp") 
        {
            HoldKeyUI.gameObject.SetActive(false); 
            return;
        }
        // Prompts built with a leading space are requirement or info messages. For them only the
        // first child of the key UI is shown, and the rest are hidden.
        if(InteractableText.text.Substring(0,1) == " ")
        {
            HoldKeyUI.gameObject.SetActive(true); 
            int index = 0;
            foreach(Transform child in HoldKeyUI.gameObject.transform)
            {
                
                if(index == 0) {child.gameObject.SetActive(true); index++; }
                else child.gameObject.SetActive(false);
            }
            return;
        }
     
        // For an actionable prompt, every child is activated except the third. index2 skips that
        // child by advancing twice, so it keeps its previous state, which is hidden if a
        // space-prefixed prompt was shown before.
        HoldKeyUI.gameObject.SetActive(true); 
        int index2 = 0;
        foreach(Transform child in HoldKeyUI.gameObject.transform)
        {
            
            if(index2 == 2) {index2++;}
            else child.gameObject.SetActive(true);
            index2++;
        }  
        
    }
        
    

    /// <summary>
    /// Probes forward from the last id for a free slot and recurses once per occupied slot. It
    /// throws once nine occupied slots have been skipped. For example, with slots 3 and 4 taken and
    /// a last id of 2, it probes 3 and 4, stores at 5 and returns 5. A call with only text reaches
    /// this overload. A call with text and one int binds to the two-parameter overload below.
    /// </summary>
    public int SendInteractable(string Text, int Looped = 0, int LvLNeeded = 0)
    {
        if(Looped >= 9) {throw new Exception("There cant be more than 10 Interactables in one place!");}
        int loop = Looped;
        InteractableId++;
        if(InteractableId >= 10) {InteractableId = 0;}
        if(InteractableInformation[InteractableId] != null)
        {
            loop++;
            return SendInteractable(Text, loop, LvLNeeded);
        }

        // When the player is below the required level, the slot stores a space-prefixed locked
        // message instead of the action text.
        if(LvLNeeded > playerStats.getLvL())
        {
            Tuple<string, bool> tuple2 = new Tuple<string, bool>(" You need to reach LvL " + LvLNeeded.ToString(), false);
            InteractableInformation[InteractableId] = tuple2;
        } else
        {
            Tuple<string, bool> tuple = new Tuple<string, bool>("To " + Text, true);
            InteractableInformation[InteractableId] = tuple;
        }
    
        UpdateInteractable();
        return InteractableId;
    }

    /// <summary>
    /// Stores an info-only prompt with a leading space and a false flag, so CompareInteractable is
    /// false for it.
    /// </summary>
    public int SendInteractable(string Text, int Looped)
    {
        if(Looped >= 9) {throw new Exception("There cant be more than 10 Interactables in one place!");}
        int loop = Looped;
        InteractableId++;
        if(InteractableId >= 10) {InteractableId = 0;}
        if(InteractableInformation[InteractableId] != null)
        {
            loop++;
           return SendInteractable(Text, loop);
        }
       
            Tuple<string, bool> tuple = new Tuple<string, bool>(" " + Text, false);
            InteractableInformation[InteractableId] = tuple;
        
        
        UpdateInteractable();
        return InteractableId;
    }

    /// <summary>
    /// Uses the same slot search, but the requirement is the enemy manager's dungeon level instead
    /// of the player's level.
    /// </summary>
    public int SendInteractableForReset(string Text, int Looped, int DungeonLvLNeeded)
    {
        if(Looped >= 9) {throw new Exception("There cant be more than 10 Interactables in one place!");}
        int loop = Looped;
        InteractableId++;
        if(InteractableId >= 10) {InteractableId = 0;}
        if(InteractableInformation[InteractableId] != null)
        {
            loop++;
            return SendInteractableForReset(Text, loop, DungeonLvLNeeded);
        }

        if(DungeonLvLNeeded > EnemyManager.Instance.getDungeonLvL())
        {
            Tuple<string, bool> tuple2 = new Tuple<string, bool>(" You need to reach Dungeon LvL " + DungeonLvLNeeded.ToString(), false);
            InteractableInformation[InteractableId] = tuple2;
        } else
        {
            Tuple<string, bool> tuple = new Tuple<string, bool>("To " + Text, true);
            InteractableInformation[InteractableId] = tuple;
        }
    
        UpdateInteractable();
        return InteractableId;
    }

    /// <summary>
    /// Uses the same slot search, but the requirement compares the player's anima with Anima.
    /// </summary>
    public int SendInteractableForAnima(string Text, int Looped, int Anima)
    {
        if(Looped >= 9) {throw new Exception("There cant be more than 10 Interactables in one place!");}
        int loop = Looped;
        InteractableId++;
        if(InteractableId >= 10) {InteractableId = 0;}
        if(InteractableInformation[InteractableId] != null)
        {
            loop++;
           return SendInteractableForAnima(Text, loop, Anima);
        }

        if(Anima > playerStats.getAnima())
        {
            Tuple<string, bool> tuple2 = new Tuple<string, bool>(" You need to reach Dungeon LvL " + Anima.ToString(), false);
            InteractableInformation[InteractableId] = tuple2;
        } else
        {
            Tuple<string, bool> tuple = new Tuple<string, bool>("To " + Text, true);
            InteractableInformation[InteractableId] = tuple;
        }
    
        UpdateInteractable();
        return InteractableId;
    }

    /// <summary>
    /// The action is allowed only when the attack-speed modifier times 100 reaches 100. A modifier
    /// of 0.95 gives 95 and stores the locked message. A modifier of 1.2 gives 120 and stores the
    /// action.
    /// </summary>
    public int SendDoubleShotInteractable(string Text, int Looped)
    {
        if(Looped >= 9) {throw new Exception("There cant be more than 10 Interactables in one place!");}
        int loop = Looped;
        InteractableId++;
        if(InteractableId >= 10) {InteractableId = 0;}
        if(InteractableInformation[InteractableId] != null)
        {
            loop++;
           return SendDoubleShotInteractable(Text, loop);
        }

        if((playerStats.getAttackSpeedMod() * 100f) < 100f)
        {
            Tuple<string, bool> tuple2 = new Tuple<string, bool>(" You need to reach 100 attack speed!", false);
            InteractableInformation[InteractableId] = tuple2;
        } else
        {
            Tuple<string, bool> tuple = new Tuple<string, bool>("To " + Text, true);
            InteractableInformation[InteractableId] = tuple;
        }
    
        UpdateInteractable();
        return InteractableId;
    }

    /// <summary>
    /// Negative ids and already-free slots are ignored, so releasing the same id a second time does
    /// nothing.
    /// </summary>
    public void RemoveInteractable(int id)
    {
        if(id < 0) {return;}
        if(InteractableInformation[id] == null) {return;}
        InteractableInformation[id] = null;

        UpdateInteractable();
    }
}
