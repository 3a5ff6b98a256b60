/*
 * Drives one ability slot in the UI: its icon, a background fill and a countdown text. A skill
 * calls SetAbility to claim the slot and SetOnCooldown after each use. It polls getOnCooldown
 * before accepting input. The countdown runs as a chain of one-second coroutines on
 * actualCooldown. Update fills the background separately over the same cooldown. Pause and
 * continue events from InOptionsModeManager freeze both. ResetThis returns the slot to its empty,
 * hidden state.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UiAbility : MonoBehaviour, IResetable
{
    private TextMeshProUGUI thisCooldownText;
    private Image backGround;
    private Image AbilityIcon;
    private KeyCode keyToPress;
    private float cooldown;
    private bool onPause;
    private double actualCooldown;
    private Coroutine lastCoroutine;
    private int Id;
    private bool isActive;
    private bool onCooldown;


    /// <summary>
    /// Expects the Image on this object, an Image on child 0 and a TextMeshProUGUI on child 1.
    /// Subscribes to static events, which OnDestroy removes.
    /// </summary>
    private void Awake()
    {
        InOptionsModeManager.paused += OnPause;
        InOptionsModeManager.continued += OnContinue;

        isActive = false;
        actualCooldown = 0;
        backGround = transform.GetComponent<Image>();
        AbilityIcon = transform.GetChild(0).GetComponent<Image>();
        thisCooldownText = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        thisCooldownText.gameObject.SetActive(false);
    }


    /// <summary>
    /// True means the ability cannot be used. That holds while the shoot lock is false, while
    /// paused, or while counting down.
    /// </summary>
    public bool getOnCooldown()
    {
        if (!GameManager.instance.getShootLock())
        {
            return true;
        }

        if (onPause)
        {
            return true;
        }
        return onCooldown;
    }

    /// <summary>
    /// A slot no skill has claimed by Start shows the empty icon at index 0.
    /// </summary>
    private void Start()
    {
        if (isActive)
        {
            return;
        }
        AbilityIcon.sprite = SlotsAssets.Instance.abilitiesIconsSprite[0];
    }


    /// <summary>
    /// With fromLoad, the ability starts on a full cooldown instead of being ready.
    /// </summary>
    public void SetAbility(int cooldown, Sprite AbilityIcon, int Id, KeyCode thisKey, bool fromLoad)
    {
        this.gameObject.SetActive(true);
        this.AbilityIcon.sprite = AbilityIcon;
        this.Id = Id;
        keyToPress = thisKey;
        this.cooldown = cooldown;
        isActive = true;

        if (fromLoad)
        {
            actualCooldown = cooldown;
            thisCooldownText.text = actualCooldown.ToString();
            SetOnCooldown();
        }
    }


    /// <summary>
    /// Sets the new cooldown and restarts it from full.
    /// </summary>
    public void UpgradeAbility(int cooldown)
    {
        this.cooldown = cooldown;
        actualCooldown = cooldown;
        thisCooldownText.text = actualCooldown.ToString();
        SetOnCooldown();
    }


    /// <summary>
    /// Fills at 1/cooldown per second. With cooldown 6 it gains about 1/6 each second and is full
    /// near the time the text reaches 0.
    /// </summary>
    void Update()
    {
        if (onPause)
        {
            return;
        }

        if (!isActive)
        {
            return;
        }

        if (onCooldown)
        {
            backGround.fillAmount += 1.0f / cooldown * Time.deltaTime;
        }
    }


    /// <summary>
    /// Stops the running chain first, so two calls never count down twice. actualCooldown is not
    /// reset here; SetOffCooldown already set it back to cooldown.
    /// </summary>
    public void SetOnCooldown()
    {
        thisCooldownText.gameObject.SetActive(true);

        if (lastCoroutine != null)
        {
            StopCoroutine(lastCoroutine);
        }

        lastCoroutine = StartCoroutine(coolDown());
        onCooldown = true;
        backGround.fillAmount = 0;

    }

    /// <summary>
    /// Refills actualCooldown so the next use counts the full time again.
    /// </summary>
    private void SetOffCooldown()
    {
        backGround.fillAmount = 1;
        actualCooldown = cooldown;
        thisCooldownText.text = actualCooldown.ToString();
        thisCooldownText.gameObject.SetActive(false);
        onCooldown = false;
    }

    /// <summary>
    /// Each link waits one second, subtracts 1 unless paused, then starts the next link. With
    /// cooldown 3 it shows 2, 1, 0, and the link after that ends it, about 3 seconds in total.
    /// lastCoroutine always points at the newest link.
    /// </summary>
    private IEnumerator coolDown()
    {
        if (actualCooldown <= 0)
        {
            SetOffCooldown();
            yield break;
        }
        yield return new WaitForSeconds(1f);
        if (!onPause)
        {
            actualCooldown--;
        }

        thisCooldownText.text = string.Format("{0:0}", actualCooldown);
        lastCoroutine = StartCoroutine(coolDown());
    }

    /// <summary>
    /// Deactivating the GameObject also stops its coroutines.
    /// </summary>
    public void ResetThis()
    {
        AbilityIcon.sprite = SlotsAssets.Instance.abilitiesIconsSprite[0];
        isActive = false;
        onCooldown = false;
        backGround.fillAmount = 1;
        thisCooldownText.gameObject.SetActive(false);
        this.gameObject.SetActive(false);

    }

    public void StandartStats()
    {

    }

    /// <summary>
    /// The events are static, so without this they would keep calling into a destroyed slot.
    /// </summary>
    private void OnDestroy()
    {
        InOptionsModeManager.paused -= OnPause;
        InOptionsModeManager.continued -= OnContinue;
    }

    private void OnPause()
    {
        onPause = true;
    }

    private void OnContinue()
    {
        onPause = false;
    }
}
