/*
 * Edit-time views of event stage libraries. Static fields hold the libraries by index, the
 * selected library, the selected stage and its icon. Both refresh methods destroy the active
 * PveTourItemInfo icons and respawn one per stage of 当前关卡库 under parTrans, at the stage's saved
 * coordinates. Refresh first folds the icons' stages back into the selected library, creating it
 * if it is absent; 删除关卡后刷新 skips that step, so it does not re-add stages that icons still show.
 * The file also holds small holders for resource name prefixes and a tournament name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class EditPveTournament : MonoBehaviour
{
    public UnityEngine.UI.Image 地图背景图;
    /// <summary>
    /// After Refresh this is the same List instance as 活动关卡库[关卡库索引], so edits through either are
    /// shared.
    /// </summary>
    public static List<活动特殊关卡> 当前关卡库 = new List<活动特殊关卡>();
    public static GameObject 当前关卡Obj;
    public List<PveTourItem> 固定关卡 = new List<PveTourItem>();
    public Transform parTrans; //移动的父节点
    public Transform 地图Trans;
    public List<int> 岛屿所属关卡库表 = new List<int>();
    public static bool bLoaded = false;
    public GameObject prefabPveTourItem;
    public static int 关卡索引 = 0;
    public static int 关卡库索引 = 0;
    public static int 固定关卡索引 = 0;
    public static Dictionary<int, List<活动特殊关卡>> 活动关卡库 = new Dictionary<int, List<活动特殊关卡>>();
    public static string 当前关卡库包含关卡 = string.Empty;

    void Start()
    {
    }

    public void init()
    {

    }

    /// <summary>
    /// 点击新增或者编辑刷新关卡库
    /// </summary>
    public void Refresh()
    {
        // FindObjectsOfType returns active PveTourItemInfo objects anywhere in the loaded scenes,
        // not only those under parTrans.
        PveTourItemInfo[] items = FindObjectsOfType<PveTourItemInfo>();
        if (活动关卡库 == null)
        {
            return;
        }
        //关卡库为空新建关卡库
        if (!活动关卡库.ContainsKey(关卡库索引) || 活动关卡库[关卡库索引] == null)
        {
            活动关卡库[关卡库索引] = new List<活动特殊关卡>();
            当前关卡库 = 活动关卡库[关卡库索引];
        }
        else
        {
            当前关卡库 = 活动关卡库[关卡库索引];
        }

        //关卡库不为空则刷新关卡库，并重新关卡位置和编号
        for (int i = 0; i < items.Length; i++)
        {
            // The list's Contains check keeps a stage that is already in the library from being
            // added twice.
            if (!活动关卡库[关卡库索引].Contains(items[i]._关卡))
            {
                活动关卡库[关卡库索引].Add(items[i]._关卡);
            }
            // DestroyImmediate removes the old icon at once, not at frame end, so it never exists
            // alongside the respawned ones.
            DestroyImmediate(items[i].gameObject);
        }

        for (int i = 0; i < 当前关卡库.Count; i++)
        {
            GameObject icon = Instantiate(Resources.Load("Prefabs/PveTourItemInfo")) as GameObject;
            PveTourItemInfo item = icon.GetComponent<PveTourItemInfo>();
            // When 关卡索引 is outside the library, no icon matches and 当前关卡Obj keeps its earlier
            // object.
            if (i == 关卡索引)
            {
                当前关卡Obj = icon;
            }
            // 当前关卡Obj is assigned before this check, so it can point at an icon that lacks the
            // component.
            if (item == null) continue;
            item.transform.SetParent(parTrans);
            item._关卡 = 当前关卡库[i];
            // The default icon is written into the stage object itself, so it stays in the
            // library.
            if (item._关卡.图标名称.Equals(string.Empty))
            {
                item._关卡.图标名称 = "warmap_map0_boss";
            }
            // For example, library 2 and stage 编号 7 give the name "关卡库2_7".
            icon.name = "关卡库" + 关卡库索引 + "_" + item._关卡.编号;
            // The position is set after parenting, so the stage coordinates are local to parTrans.
            item.transform.localPosition = new Vector2(item._关卡.坐标X, item._关卡.坐标Y);
            item.transform.localScale = Vector3.one;
            item.imageIcon.sprite = CustomResources.GetSpriteByName(item._关卡.图标名称);
            item.imageIcon.SetNativeSize();
        }
    }

    /// <summary>
    /// 删除关卡后刷新关卡
    /// </summary>
    public void 删除关卡后刷新()
    {
        // This is the same rebuild as Refresh, but the icons' stages are not merged back into the
        // library first.
        PveTourItemInfo[] items = FindObjectsOfType<PveTourItemInfo>();


        for (int i = 0; i < items.Length; i++)
        {
            DestroyImmediate(items[i].gameObject);
        }

        for (int i = 0; i < 当前关卡库.Count; i++)
        {
            GameObject icon = Instantiate(Resources.Load("Prefabs/PveTourItemInfo")) as GameObject;
            PveTourItemInfo item = icon.GetComponent<PveTourItemInfo>();
            if (i == 关卡索引)
            {
                当前关卡Obj = icon;
            }
            if (item == null) continue;
            item.transform.SetParent(parTrans);
            item._关卡 = 当前关卡库[i];
            if (item._关卡.图标名称.Equals(string.Empty))
            {
                item._关卡.图标名称 = "warmap_map0_boss";
            }
            icon.name = "关卡库" + 关卡库索引 + "_" + item._关卡.编号;
            item.transform.localPosition = new Vector2(item._关卡.坐标X, item._关卡.坐标Y);
            item.transform.localScale = Vector3.one;
            item.imageIcon.sprite = CustomResources.GetSpriteByName(item._关卡.图标名称);
            item.imageIcon.SetNativeSize();
        }

    }
}


public class ResConfig
{
    Dictionary<String, String[]> Dic_Value;
}

public class EditResourceName : MonoBehaviour
{
    public static int 一级前缀索引 = 0;
    public static int 二级前缀索引 = 0;
    public static string 当前一级前缀名;
    public static string 前缀名;



}


public class EditTournament : MonoBehaviour
{
    public UnityEngine.UI.Text 赛事名称;
    void Start()
    {
    }

    void Update()
    {
    }
}
