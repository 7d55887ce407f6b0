/*
 * Rebuilds the level icons of one map of one campaign on a Unity canvas. The static campaign list
 * and the two static indexes are shared by every instance and choose which map Refresh draws.
 * Start calls Refresh once, and it can be called again after the indexes change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class EditBattle : MonoBehaviour
{
    public UnityEngine.UI.Image 地图背景图;
    public static bool bLoaded = false;
    public static List<战役> 所有战役 = new List<战役>();
    public static int warIndex = 0;
    public static int mapIndex = 0;

    void Start()
    {
        Refresh();
    }

    void Update()
    {
    }

    /// <summary>
    /// 所有战役 must hold warIndex, and that campaign's 地图列表 must hold mapIndex, or the indexing
    /// throws. Old BattleItem objects are destroyed immediately, not at frame end, so they are gone
    /// before the new set is created.
    /// </summary>
    public void Refresh()
    {
        // 初始化岛屿资源
        地图背景图.sprite = CustomResources.GetSpriteByName(所有战役[warIndex].地图列表[mapIndex].背景图精灵名);
        // 清理岛屿
        BattleItem[] items = FindObjectsOfType<BattleItem>();
        foreach (var item in items)
        {
            DestroyImmediate(item.gameObject);
        }

        // 刷新岛屿
        for (int i = 0; i < 所有战役[warIndex].地图列表[mapIndex].关卡列表.Count; i++)
        {
            GameObject icon = Instantiate(Resources.Load("Prefabs/PrefabBattle")) as GameObject;
            // Icons become siblings of the background image under the same parent, and each
            // level's 坐标X/坐标Y is applied as a local position in that parent.
            icon.transform.SetParent(地图背景图.transform.parent);
            icon.name = 所有战役[warIndex].地图列表[mapIndex].关卡列表[i].名称;
            BattleItem item = icon.GetComponent<BattleItem>();
            item._关卡 = 所有战役[warIndex].地图列表[mapIndex].关卡列表[i];
            item.transform.localPosition = new Vector2(item._关卡.坐标X, item._关卡.坐标Y);
            item.transform.localScale = Vector3.one;
            item.imageIcon.sprite = CustomResources.GetSpriteByName("Islands/" + item._关卡.图标名称);
            item.imageIcon.SetNativeSize();
            // Progress text always starts at zero here, for example "0/3" for a level that needs
            // three clears.
            item.完成次数.text = "0/" + item._关卡.完成所需通关次数;
            item.imageProgressBG.gameObject.SetActive(true);
        }
    }

}
