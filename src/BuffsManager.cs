/*
 * Creates buff icons in a UI container and lays them out in a grid four cells wide, with 75-unit
 * cells. InitBuff instantiates the prefab, picks the sprite for the type, places the icon at the
 * next cell, and attaches and starts a Buff. Expiry comes back through the static Buff.expired
 * event, which Awake subscribes to. RemoveBuffs then destroys that icon and lays out the remaining
 * ones again from the first cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffsManager : MonoBehaviour, IResetable
{
    [SerializeField] public Shop shop;
    [SerializeField] Transform buffPf;
    [SerializeField] Sprite ShieldBuff;
    [SerializeField] Sprite DamageBuff;
    [SerializeField] Sprite HealBuff;
    [SerializeField] Sprite CantDieBuff;
    [SerializeField] Transform BuffUiContainer;
    List<Buff> buffInformationList = new List<Buff>();
    /// <summary>
    /// Column of the next free cell (0 to 3); buffsSubCount is its row.
    /// </summary>
    int buffsCount;
    int buffsSubCount;
    const int Cellsize = 75;

    public void ResetThis()
    {
        buffInformationList.Clear();
    }

    public void StandartStats()
    {

    }

    void Awake()
    {
        Buff.expired += RemoveBuffs;
        buffsCount = 0;
        buffsSubCount = 0;
    }

    void OnDestroy()
    {
        Buff.expired -= RemoveBuffs;
    }

    public void StopBuffs()
    {
        // Iterates over a copy because RemoveBuffs removes entries from the list.
        foreach (Buff buff in new List<Buff>(buffInformationList))
        {
            buff.StopToolTip();
            RemoveBuffs(buff);
        }
    }

    public void InitBuff(BuffType whichBuff, int howLong)
    {
        // Wraps to the next row before placing, so the fifth buff lands at column 0, row 1, which
        // is (0, 75).
        if (buffsCount == 4)
        {
            buffsSubCount++;
            buffsCount = 0;
        }
        BuffInformation _buffInfo = new BuffInformation(whichBuff, howLong);
        Transform ItsBuff = Instantiate(buffPf, BuffUiContainer);

        switch (whichBuff)
        {
            case BuffType.Damage:
                ItsBuff.GetChild(0).GetComponent<Image>().sprite = DamageBuff;
                break;
            case BuffType.Heal:
                ItsBuff.GetChild(0).GetComponent<Image>().sprite = HealBuff;
                break;
            case BuffType.Shield:
                ItsBuff.GetChild(0).GetComponent<Image>().sprite = ShieldBuff;
                break;
            case BuffType.Immortal:
                ItsBuff.GetChild(0).GetComponent<Image>().sprite = CantDieBuff;
                break;
            // Any BuffType not listed here throws before a Buff component is added.
            default:
                throw new System.Exception("You have not assigned a Sprite to this buff! "
                + "Probably add A sprite then put it in this switch value!");
        }

        ItsBuff.GetComponent<RectTransform>().anchoredPosition = new Vector2(Cellsize * buffsCount, Cellsize * buffsSubCount);

        Buff _buff = ItsBuff.gameObject.AddComponent<Buff>();
        buffInformationList.Add(_buff);
        // The buff is already in the list when SetBuff starts it, so RemoveBuffs can find it when
        // it expires.
        _buff.SetBuff(_buffInfo);
        buffsCount++;
    }

    private void RemoveBuffs(Buff buffToRemove)
    {
        buffInformationList.Remove(buffToRemove);
        Destroy(buffToRemove.gameObject);
        // Layout restarts at the origin and follows list order, so a removed buff's gap closes.
        // With five buffs and the first one removed, the other four fill row 0, and the counters
        // end at column 0, row 1, ready for InitBuff.
        buffsCount = 0;
        buffsSubCount = 0;
        foreach (Buff buffInfo in new List<Buff>(buffInformationList))
        {
            buffInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(Cellsize * buffsCount, Cellsize * buffsSubCount);
            buffsCount++;
            if (buffsCount == 4)
            {
                buffsSubCount++;
                buffsCount = 0;
            }
        }
    }

}
