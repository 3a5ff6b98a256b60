/*
 * Controls the main shop window and its tabs. While the player is inside the trigger, the toOpen
 * prompt shows and E toggles the window; Escape also closes it while it is open. Leaving the
 * trigger hides the prompt and closes an open window. Each toggle resets to tab 1 and locks
 * shooting while the window is open. Tabs are stored as triples built from AllTabs, and ChangeTab
 * switches which member of each triple is visible.
 */
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class MainShop : MonoBehaviour
{
    /// <summary>
    /// Read in groups of three: entry 3k is a page, 3k+1 is shown while that page is closed, 3k+2
    /// while it is open. The count must be a multiple of three for AddTab's indexing.
    /// </summary>
    [SerializeField] private List<Transform> AllTabs = new List<Transform>();
    private List<Tuple<Transform, Tuple<Transform, Transform>>> TabsList = new List<Tuple<Transform, Tuple<Transform, Transform>>>();
    [SerializeField] private Transform ShopWindow;
    private bool canOpen = false;
    public bool isActive = false;
    /// <summary>
    /// 1-based tab number used by InitShopTutorial; it stays 0 until the first ChangeTab, and 0
    /// matches no case there.
    /// </summary>
    private int activeTab = 0;
    [SerializeField] private Transform sharedTab;
    [SerializeField] private Transform toOpen;


    public void InitShopTutorial()
    {
        switch (activeTab)
        {
            case 1 :
                AnimationUi.Instance.InitUiWithoutUnlocked("Shop","On Top you can choose any item and click the buy button to buy it, you can sell an item with dragging any item into the slot and pressing the sell button!",ItemAssets.Instance.QuestionMark);
                break;
            
            case 2:
                AnimationUi.Instance.InitUiWithoutUnlocked("Eestab","On the left side you can extract an extra stat with putting an Equipment with an extra stat in the slot, on the right side you can put an equipment and an extra stat in the slot resulting in a new item with the extra stat!",ItemAssets.Instance.QuestionMark);
                break;
            
            case 3:
                AnimationUi.Instance.InitUiWithoutUnlocked("Crafting","On Top you can choose any item and click the buy button to buy it, you can sell an item with dragging any item into the slot and pressing the sell button!",ItemAssets.Instance.QuestionMark);
                break;
        }
    }
    private void Awake()
    {
        for (int i = 0; i < AllTabs.Count; i++)
        {
            // The i == 0 test is already covered by i % 3 == 0; with nine entries, groups start at
            // 0, 3 and 6.
            if (i == 0 || i % 3 == 0)
            {
                AddTab(i);
            }
        }
        
        // Activated here and hidden again in Start. Unity does not run Awake on inactive objects,
        // so this gives components under the window their Awake before it is hidden.
        ShopWindow.gameObject.SetActive(true);
    }

    private void Start()
    {
        ShopWindow.gameObject.SetActive(false);
    }

    private void AddTab(int whichTab)
    {
        int second = 1;
        int third = 2;
        var toAdd =
            new Tuple<Transform, Tuple<Transform, Transform>>(AllTabs[whichTab],
                new Tuple<Transform, Transform>(AllTabs[whichTab + second], AllTabs[whichTab + third]));
        TabsList.Add(toAdd);
    }
    
    private void CloseAllTabs()
    {
        foreach (var tab in TabsList)
        {
            tab.Item1.gameObject.SetActive(false);
            tab.Item2.Item1.gameObject.SetActive(true);
            tab.Item2.Item2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// whichTab is 1-based: ChangeTab(2) uses TabsList[1], built from AllTabs 3 to 5, and hides
    /// sharedTab; every other tab shows sharedTab.
    /// </summary>
    public void ChangeTab(int whichTab)
    {
        CloseAllTabs();
        activeTab = whichTab;
        int thisTab = whichTab - 1;

        if (whichTab == 2)
        {
            sharedTab.gameObject.SetActive(false);
        }
        else
        {
            sharedTab.gameObject.SetActive(true);
        }

        TabsList[thisTab].Item1.gameObject.SetActive(true);
        TabsList[thisTab].Item2.Item1.gameObject.SetActive(false);
        TabsList[thisTab].Item2.Item2.gameObject.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            canOpen = true;
            toOpen.gameObject.SetActive(canOpen);
        }
        
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canOpen = false;
            toOpen.gameObject.SetActive(canOpen);
            // Leaving while the window is open closes it through the same toggle.
            if (isActive)
            {
                ChangeShopWindow();
            }
        }
    }

    /// <summary>
    /// Switches to tab 1 first on both opening and closing, so the window always opens on tab 1.
    /// </summary>
    private void ChangeShopWindow()
    { 
        ChangeTab(1);
        isActive = !isActive;
        GameManager.instance.LockShoot(isActive);
        ShopWindow.gameObject.SetActive(isActive);
        toOpen.gameObject.SetActive(!isActive);
    }

    private void Update()
    {
        if (!canOpen)
        {
            return;
        }

        // Escape toggles only when the window is open, while E toggles in either state.
        if (isActive)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ChangeShopWindow();
            }
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            ChangeShopWindow();
        }
    }
}
