/*
 * Gives an enemy an enchant that takes something from the player at random intervals: gold or exp
 * on the first theft, then gold, exp, or now and then an item. It subscribes to the options pause
 * and continue events in Awake, so the timer skips frames while paused, and unsubscribes in
 * OnDestroy so the static events do not keep calling a destroyed component.
 */
using UnityEngine;

internal class GreedEnchant : MonoBehaviour
{
    private bool isPaused;
    private float lastMoneyTake;
    private float MoneyTakeCd;
    private bool firstSteal;

    void Awake()
    {
        firstSteal = true;
        lastMoneyTake = Time.time;
        // The int overload of Random.Range gives a whole-second cooldown of 4–7.
        MoneyTakeCd = UnityEngine.Random.Range(4, 8);
        InOptionsModeManager.continued += OnContinue;
        InOptionsModeManager.paused += OnPause;
    }

    public void OnPause()
    {
        isPaused = true;
    }

    public void OnContinue()
    {
        isPaused = false;
    }

    void Update()
    {
        if (isPaused)
            return;
        if (Time.time - lastMoneyTake > MoneyTakeCd)
        {
            lastMoneyTake = Time.time;
            // The first theft is gold or exp with equal chance and never an item.
            if (firstSteal)
            {
                StealFromPlayer(Random.Range(0, 2));
                firstSteal = false;
                return;
            }
            // odds spans 0–99: 96–99 takes an item (4%), 51–95 takes exp (45%), and the rest takes
            // gold (51%).
            int odds = Random.Range(0, 100);
            if (odds > 95)
            {
                StealFromPlayer(2);
                return;
            }
            if (odds > 50)
            {
                StealFromPlayer(1);
                return;
            }
            StealFromPlayer(0);
        }
    }

    void StealFromPlayer(int whichSteal)
    {
        if (whichSteal == 0)
        {
            // A random fraction of gold plus a random spread, each divisor rolled separately in
            // 5–11. For example, with 100 gold, divisors 10, 5 and 8 give 10 + Range(-20, 12),
            // which is -10 to 21. A negative result is clamped to 0.
            int GoldToGet = IndividualPlayerProgress.Instance.currentProgress.Gold / UnityEngine.Random.Range(5, 12) + UnityEngine.Random.Range(-IndividualPlayerProgress.Instance.currentProgress.Gold / UnityEngine.Random.Range(5, 12), (IndividualPlayerProgress.Instance.currentProgress.Gold) / UnityEngine.Random.Range(5, 12));
            string text = $"Took {GoldToGet} Gold From you!";
            if (GoldToGet <= 0)
            {
                GoldToGet = 0;
                text += "(because you are poor)";
            }
            GameManager.instance.Player.GetComponent<PlayerStats>().ChangeGold(-GoldToGet);
            TextFeedback.Instance.InitFeedback(0, $"{text}", transform.parent.gameObject, false, false, ColorAssets.Instance.GetGoldColor);
        }

        if (whichSteal == 1)
        {
            int ExpToGet = IndividualPlayerProgress.Instance.currentProgress.Exp / UnityEngine.Random.Range(5, 12) + UnityEngine.Random.Range(-IndividualPlayerProgress.Instance.currentProgress.Exp / UnityEngine.Random.Range(5, 12), (IndividualPlayerProgress.Instance.currentProgress.Exp) / UnityEngine.Random.Range(5, 12));
            string text = $"Took {ExpToGet} Exp From you!";

            if (ExpToGet <= 0)
            {
                ExpToGet = 0;
                text += "(because you are poor)";
            }
            GameManager.instance.Player.GetComponent<PlayerStats>().ChangeExp(-ExpToGet);
            TextFeedback.Instance.InitFeedback(0, $"{text}", transform.parent.gameObject, false, false, ColorAssets.Instance.GetGoldColor);
        }

        if (whichSteal == 2)
        {
            var Item = GetRandomItemFromPlayer();
            if (Item.itemType == Item.Itemtype.ItemNull)
            {
                TextFeedback.Instance.InitFeedback(0, $"Seriously? you have 0 items xD", transform.parent.gameObject, false, false, ColorAssets.Instance.GetGoldColor);
                return;
            }
            TextFeedback.Instance.InitFeedback(0, $"Took {Item.GetName()} From you!", transform.parent.gameObject, false, false, ColorAssets.Instance.GetGoldColor);
            GameManager.instance.Player.GetComponent<PlayerInventory>().RemoveSpecificItem(Item);
        }
    }

    /// <summary>
    /// Picks one slot across equipment and then items, using one index over both arrays. If that
    /// slot is empty it rolls again recursively; an inventory reported empty returns an ItemNull
    /// marker instead.
    /// </summary>
    Item GetRandomItemFromPlayer()
    {
        var Player = GameManager.instance.Player.GetComponent<PlayerInventory>();
        if (Player.checkIfInventoryEmpty(true))
        {
            return new Item { itemType = Item.Itemtype.ItemNull };
        }
        int tempLenght = Player.ListOfEquipment.Length + Player.ListOfItems.Length;
        int temp = Random.Range(0, tempLenght);
        if (temp < Player.ListOfEquipment.Length)
        {
            if (Player.ListOfEquipment[temp] != null)
                return Player.ListOfEquipment[temp];
        }
        else
        {
            temp -= Player.ListOfEquipment.Length;
            if (Player.ListOfItems[temp] != null)
                return Player.ListOfItems[temp];
        }
        return GetRandomItemFromPlayer();
    }

    void OnDestroy()
    {
        InOptionsModeManager.continued -= OnContinue;
        InOptionsModeManager.paused -= OnPause;
    }
}
