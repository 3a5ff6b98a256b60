using UnityEngine;

public class Table : MonoBehaviour //Base class for every Table window
{
    [SerializeField] private Transform PressETo; //Text thats inform the player he could press E to interact
    [SerializeField] protected Transform UiObject;//Places to put the table ui
    public bool isActive;
    private bool canPressE;
    public virtual void SetInfo() { }//MUST set this in the child class to set info for the slider or button action
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            canPressE = true;
            PressETo.gameObject.SetActive(canPressE);        
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            canPressE = false;
            PressETo.gameObject.SetActive(canPressE);
            // Leaving the trigger closes an open window.
            if (isActive)
            {
                onExit();
            }
        }
    }

    private void OnChange(bool isActive)
    { 
        // Receives the old state and stores its inverse, so each call toggles the window.
        this.isActive = !isActive;
        // Shooting stays locked while the window is open.
        GameManager.instance.LockShoot(this.isActive);
        PressETo.gameObject.SetActive(!this.isActive);
        UiObject.gameObject.SetActive(this.isActive);
    }
    private void Update()
    {
        // Keys work only while the player is inside the trigger.
        if (!canPressE) return;
        if (Input.GetKeyDown(KeyCode.E))
        {
            OnChange(isActive);
        }
        else
        {
            if (isActive)
            {
                // Tab and Escape only close an open window, while E toggles both ways.
                if (Input.GetKeyDown(KeyCode.Tab))
                {
                    OnChange(isActive);
                }
                else if(Input.GetKeyDown(KeyCode.Escape))
                {
                    OnChange(isActive);
                }
            }
        }
    }
    public void onExit()
    {
        UiObject.gameObject.SetActive(false);
        isActive = false;
        GameManager.instance.LockShoot(false);
    }

}
