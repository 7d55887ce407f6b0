/*
 * Shows a card preview for a card ID. When a battlefield unit is given, it also fills the ability
 * badge slots with that unit's active abilities, in a fixed order. 关闭 only hides the card again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardInfoBox : MonoBehaviour
{
    public CardCommon Card; 
    public BattleCardInfoAbi[] Abis;
    public Sprite redAbi;
    public Sprite greanAbi;
    void Start()
    {

    }
    internal void 关闭()
    {
        Card.gameObject.SetActive(false);
    }

    internal void 开启(dCard ca, Vector3 查询位置, 战场单位 UT = null)
    {
        var dc = ca;
        // Stops any coroutine still running from an earlier call, so it cannot move the card after
        // this placement.
        StopAllCoroutines();

        if (查询位置 == Vector3.zero)
            Card.transform.localPosition = Vector3.zero;
        else if (查询位置 == Vector3.left)
            StartCoroutine(leftcardin());
        else if (查询位置 == Vector3.right)
            StartCoroutine(rightcardin());
        else
        {
            Card.transform.localScale = Vector3.one;
            Card.transform.localPosition = Vector3.zero;
        }
        Card.gameObject.SetActive(true);

        Card.Refresh(ca.ID, -1);
        // Every badge is hidden first so badges from a previously shown unit do not linger; with
        // no unit only the card shows.
        foreach (BattleCardInfoAbi item in Abis)
            item.hide();
        if (UT == null) return;
        // i is the next free badge slot, and each ability above zero takes one slot in this order.
        // 守军 and 沉默 use the red background and the rest use the green one.
        int i = 0;

        if (UT.数据.先攻 > 0)
        {
            Abis[i].Show(Abis[i].先攻精灵, LanguageTool.GetTextByKey("异能简述_先攻"), greanAbi);
            i++;
        }
        if (UT.数据.协战 > 0)
        {
            Abis[i].Show(Abis[i].协战精灵, string.Format(LanguageTool.GetTextByKey("异能简述_协战"), UT.数据.协战), greanAbi);
            i++;
        }
        if (UT.数据.回命 > 0)
        {
            Abis[i].Show(Abis[i].回命精灵, LanguageTool.GetTextByKey("异能简述_回命"), greanAbi);
            i++;
        }
        if (UT.数据.守军 > 0)
        {
            Abis[i].Show(Abis[i].守军精灵, LanguageTool.GetTextByKey("异能简述_守军"), redAbi);
            i++;
        }
        if (UT.数据.普攻护甲 > 0)
        {
            Abis[i].Show(Abis[i].护甲精灵, string.Format(LanguageTool.GetTextByKey("异能简述_护甲"), UT.数据.普攻护甲), greanAbi);
            i++;
        }
        // After five badges i is 5 and every later check returns, so at most five show and Abis
        // needs at least five entries; e.g. 先攻, 守军 and 沉默 fill slots 0, 1 and 2.
        if (i > 4) return;
        if (UT.数据.沉默 > 0)
        {
            Abis[i].Show(Abis[i].沉默精灵, LanguageTool.GetTextByKey("异能简述_沉默"), redAbi);
            i++;
        }
        if (i > 4) return;
        if (UT.数据.践踏 > 0)
        {
            Abis[i].Show(Abis[i].践踏精灵, LanguageTool.GetTextByKey("异能简述_践踏"), greanAbi);
            i++;
        }
        if (i > 4) return;
        if (UT.数据.辟邪 > 0)
        {
            Abis[i].Show(Abis[i].辟邪精灵, LanguageTool.GetTextByKey("异能简述_辟邪"), greanAbi);
            i++;
        }
        if (i > 4) return;
        if (UT.数据.额外攻击次数 > 0)
        {
            // The shown number is total attacks, so 额外攻击次数 1 displays as 2.
            Abis[i].Show(Abis[i].连击精灵, string.Format(LanguageTool.GetTextByKey("异能简述_连击"), UT.数据.额外攻击次数 + 1), greanAbi);
            i++;
        }
        if (i > 4) return;
        if (UT.数据.传承 > 0)
        {
            Abis[i].Show(Abis[i].传承精灵, string.Format(LanguageTool.GetTextByKey("异能简述_传承"), UT.数据.传承), greanAbi);
            i++;
        }
    }

    IEnumerator rightcardin()
    {
        Card.transform.localScale = Vector3.one;
        Card.transform.localPosition = Vector3.zero;
        yield return 0;
    }



    IEnumerator leftcardin()
    {
        Card.transform.localScale = Vector3.one;
        Card.transform.localPosition = Vector3.zero;
        yield return 0;
    }
}
