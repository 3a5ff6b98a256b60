/*
 * Shows one debuff icon whose image fill drains over time. After coolDown seconds it reports its
 * id to the parent MultipleDebuffsContainer, then destroys itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SingleDebuffScript : MonoBehaviour
{
    Image thisImage;
    bool started = false;
    float startTimer;
    float coolDown;
    float actualTime;
    int whichDebuff;

    /// <summary>
    /// Relies on Awake having cached thisImage, which happens when AddComponent adds the script to
    /// the active instantiated icon.
    /// </summary>
    public void SetTimer(float coolDown, int whichDebuff, int stacks)
    {
        thisImage.color = DebuffsManager.GlobalDebuffsColors[whichDebuff];
        startTimer = Time.time;
        actualTime = Time.time;
        this.coolDown = coolDown;
        this.whichDebuff = whichDebuff;
        started = true;
        // One stack shows no number; two or more show the count.
        if (stacks > 1)
        {
            transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = stacks.ToString();
        }
        else
        {
            transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "";
        }
    }

    void Awake()
    {
        thisImage = GetComponent<Image>();
    }

    void Update()
    {
        if (!started) return;
        // actualTime counts down from the start time, so startTimer - actualTime is the elapsed
        // time. With coolDown 10, the icon expires after 10 seconds.
        actualTime -= Time.deltaTime;
        // The fill drops by 0.1 per second, so a full image drains in 10 seconds, which matches
        // the global 10-second timer.
        thisImage.fillAmount -= 0.1f * Time.deltaTime;
        if (startTimer - actualTime >= coolDown)
        {
            GetComponentInParent<MultipleDebuffsContainer>().RemoveDebuff(whichDebuff);
            Destroy(gameObject);
        }
    }
}
