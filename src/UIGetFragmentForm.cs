/*
 * Shows the card fragments from a reward list and, when closed, returns to the shop and the main
 * canvas. Show adds one copy of the template m_cardItem per reward whose 领取类型 is 2, labelled with
 * the colored card name and count. CloseFragment destroys every child except those named like the
 * template.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIGetFragmentForm : MonoBehaviour
{

    public GameObject m_cardItem;
    public Transform m_itemParent;
    void Start()
    {

    }

    public void CloseFragment()
    {
        gameObject.SetActive(false);
        ShopControl.Instance.Show();
        GameMain.Instance.GameMainCanvasObj.SetActive(true);

        // Destroy takes effect at frame end, so childCount and the indexes stay stable during this
        // loop.
        for (int i = 0; i < m_itemParent.childCount; i++)
        {
            Transform childObj = m_itemParent.GetChild(i);
            if (childObj.name == m_cardItem.name)
            {
                continue;
            }
            Destroy(childObj.gameObject);
        }
    }

    public void Show(List<领取结果> rewardList)
    {
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (rewardList[i].领取类型 == 2)
            {
                GameObject item = GameObject.Instantiate(m_cardItem);
                // Setting transform.parent keeps world position, so local position and scale are
                // set afterwards; each entry is drawn 1.3 times larger.
                item.transform.parent = m_itemParent;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one * 1.3f;
                item.SetActive(true);
                item.GetComponent<CardCommon>().Refresh(rewardList[i].ID, -1);
                item.transform.Find("Text").GetComponent<Text>().text = LanguageTool.GetTextByKey("碎片数量", UITool.getCardNameWithColor(rewardList[i].ID), rewardList[i].数量);
            }
        }
    }
}
