/*
 * Shows the player's avatar catalogue as pages of 20 reusable grid items, with tabs that filter by
 * config Type, an owned-only toggle, and a check box that follows the selected or current avatar.
 * InitHeadIcon must run first: it builds allHeadIcon from the config table, marks permanently
 * activated avatars as owned, sorts the list and creates the fixed pool of item objects. Tab,
 * toggle and page changes then rebuild tempList or move pageNum and rebind the same pool through
 * RefreshHeadItem. RefreshHeadItem broadcasts UIRefreshHeadPreview, so this class's
 * OnClickHeadItem and the preview panel both follow the chosen item. Activation and expiry
 * messages update both allHeadIcon and the items currently bound.
 */
using FistNet;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 所有头像模块
/// </summary>
public class UIHeadList : MonoBehaviour 
{
    /// <summary>
    /// 头像滑动区域
    /// </summary>
    public ScrollRect scrollRect;
    /// <summary>
    /// 滑动区域排序
    /// </summary>
    public GridLayoutGroup headGrid;
    /// <summary>
    /// 左按钮
    /// </summary>
    public Button leftBtn;
    /// <summary>
    /// 右按钮
    /// </summary>
    public Button rightBtn;
    /// <summary>
    /// 页数统计
    /// </summary>
    public Text pageText;
    /// <summary>
    /// 图片选中
    /// </summary>
    public Image checkBox;
    /// <summary>
    /// 头像Item
    /// </summary>
    public UIHeadItem headItem;
    /// <summary>
    /// 头像预览
    /// </summary>
    public UIHeadPreview headPreview;
    
    /// <summary>
    /// 每页数量
    /// </summary>
    private static int pageCount = 20;
    
    /// <summary>
    /// 当前头像类型
    /// </summary>
    private HeadType headType;
    /// <summary>
    /// 当前页数
    /// </summary>
    private int pageNum;
    /// <summary>
    /// 总页数
    /// </summary>
    private int pageTotal;
    /// <summary>
    /// 是否显示已有头像
    /// </summary>
    bool isHaveShow=false;
    /// <summary>
    /// 保存所加载的头像
    /// </summary>
    private List<HeadData> allHeadIcon = new List<HeadData>();
    /// <summary>
    /// 根据类型的头像（临时）
    /// </summary>
    private List<HeadData> tempList = new List<HeadData>();
    /// <summary>
    /// 保存创建的头像
    /// </summary>
    private List<UIHeadItem> HeadObject=new List<UIHeadItem>();
    /// <summary>
    /// 被选中的Item
    /// </summary>
    private  UIHeadItem selectedItem;
	/// <summary>
	/// Hooks item selection (UIRefreshHeadPreview), the owned-only toggle and head changes to this
	/// list, plus LoginOut, whose handler drops those three hooks again.
	/// </summary>
	private void Start ()
	{
        Singleton<EventManager>.Instance.RegisterEventHandle<UIHeadItem>(UIEventDefine.UIRefreshHeadPreview, OnClickHeadItem);
        Singleton<EventManager>.Instance.RegisterEventHandle<bool>(UIEventDefine.UIHaveHead, OnHaveHead);
        Singleton<EventManager>.Instance.RegisterEventHandle<T_headBean>(UIEventDefine.UIChangeHead, OnChangeHead);
        FOTEventDispatch.RegisterEvent(EventType.LoginOut, OnConnect);
	}

    /// <summary>
    /// Runs on LoginOut and removes the three handlers registered in Start, so after logging out
    /// the list no longer reacts to those events even though the object still exists.
    /// </summary>
    private void OnConnect(object ob)
    {
        Singleton<EventManager>.Instance.UnRegisterEventHandle<UIHeadItem>(UIEventDefine.UIRefreshHeadPreview, OnClickHeadItem);
        Singleton<EventManager>.Instance.UnRegisterEventHandle<bool>(UIEventDefine.UIHaveHead, OnHaveHead);
        Singleton<EventManager>.Instance.UnRegisterEventHandle<T_headBean>(UIEventDefine.UIChangeHead, OnChangeHead);
    }

    /// <summary>
    /// Removes the same three handlers as OnConnect so the EventManager singleton keeps no
    /// callbacks into a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<EventManager>.Instance.UnRegisterEventHandle<UIHeadItem>(UIEventDefine.UIRefreshHeadPreview, OnClickHeadItem);
        Singleton<EventManager>.Instance.UnRegisterEventHandle<bool>(UIEventDefine.UIHaveHead, OnHaveHead);
        Singleton<EventManager>.Instance.UnRegisterEventHandle<T_headBean>(UIEventDefine.UIChangeHead, OnChangeHead);
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// 初始化头像信息
    /// </summary>
    public void InitHeadIcon()
    {
        int index = 0;
        for (int i = 0; i < SrcFactory.t_headContainer.GetList.Count; i++)
        {
            T_headBean cfg = SrcFactory.t_headContainer.GetList[i];
            if (cfg != null)
            {
                dCard data = null;
                HeadData headData = null;
                // Race, rarity and cost come from the card whose id is the config's CardId; a
                // config without such a card keeps the default race, ordinary rarity and cost 0.
                if (GameDatas.Cards_Dic.TryGetValue(cfg.CardId,out data))
                {
                    headData = new HeadData(data.种族, data.稀有度, data.Cost, cfg,DateTime.MinValue,false,false);
                }
                else
                {
                    headData = new HeadData(种族枚举.四芒帝国, 卡牌稀有度.普通, 0, cfg, DateTime.MinValue, false, false);
                }
                // Only configs of Type 1, 2 or 3 are checked against the permanently activated id
                // list; a match sets both isHave and isPermanent, and every other avatar starts
                // unowned with DateTime.MinValue as its time.
                if (cfg.Type == 1 || cfg.Type == 2 || cfg.Type == 3)
                {
                    for (int k = 0; k < Player.玩家数据.永久头像激活.Count; k++)
                    {
                        if (headData.headCfg.Id== Player.玩家数据.永久头像激活[k])
                        {
                            headData.isHave = true;
                            headData.isPermanent = true;
                            break;
                        }
                    }
                }
                allHeadIcon.Add(headData);
                
                
            }
        }

        // Sorted with HeadSortFunc before any item is made, so page order and which entries land
        // on the first page follow that comparer.
        allHeadIcon.Sort(new HeadSortFunc());

        // Only the first pageCount (20) entries get an item object: index runs 1, 2, ... and an
        // item is created while index <= 20, so with 45 heads 20 items named with suffixes 1 to 20
        // are made and later pages reuse them.
        for (int i = 0; i < allHeadIcon.Count; i++)
        {
            index++;
            if (pageCount>= index)
            {
                HeadObject.Add(CreateGrid(index, allHeadIcon[i]));

            }
        }

        // Runs after the pool exists because it colours the items and places the check box on
        // them.
        RefreshPermanentHead();

        // Page count rounds up: 45 heads give 45 / 20 = 2 full pages plus a remainder of 5,
        // counted as 1, so pageTotal is 3 and the label reads 1/3 while pageNum is still 0.
        int total = allHeadIcon.Count / pageCount;
        int remainder = allHeadIcon.Count % pageCount;
        if (remainder>0)
        {
            remainder = 1;
        }
        pageTotal = total + remainder;
        pageText.text = (pageNum+1).ToString() + "/" +pageTotal;
    }

    /// <summary>
    /// 刷新常用头像
    /// </summary>
    public void RefreshPermanentHead()
    {
        // isUse records whether any bound item is the player's current avatar; if none is, the
        // first item gets the check box and the preview.
        bool isUse = false;
        for (int i = 0; i < HeadObject.Count; i++)
        {
            // Every item is first greyed, then recoloured only if its data is owned.
            HeadObject[i].RefreshHeadColor(false);
            if (HeadObject[i].Data.isHave)
            {
                HeadObject[i].RefreshHeadColor(true);

                if (Player.玩家数据.头像 == HeadObject[i].CfgInfo.Id)
                {
                    HeadObject[i].RefreshUse(true);
                    // Assigning parent keeps the world position, so the check box's anchored
                    // position and scale are reset to sit centred on the item's effect object.
                    checkBox.rectTransform.parent = HeadObject[i].effectObj.transform;
                    checkBox.rectTransform.anchoredPosition3D = Vector3.zero;
                    checkBox.transform.localScale = Vector3.one;
                    // The preview is refreshed here by a direct call, not by the event
                    // RefreshHeadItem broadcasts, so selectedItem is not set on this path.
                    headPreview.OnRefreshHeadPreview(HeadObject[i]);
                    isUse = true;
                }
                
            }
           
        }

        if (!isUse)
        {
            checkBox.rectTransform.parent = HeadObject[0].effectObj.transform;
            checkBox.rectTransform.anchoredPosition3D = Vector3.zero;
            checkBox.transform.localScale = Vector3.one;
            headPreview.OnRefreshHeadPreview(HeadObject[0]);
        }
        
    }

    /// <summary>
    /// Handler for UIRefreshHeadPreview: every broadcast of that event, including those from
    /// RefreshHeadItem, moves the check box onto the item and remembers it as selectedItem, which
    /// OnBeOverdueHead checks.
    /// </summary>
    public void OnClickHeadItem(UIHeadItem item)
    {
        selectedItem = item;
        checkBox.rectTransform.parent = item.effectObj.transform;
        checkBox.rectTransform.anchoredPosition3D = Vector3.zero;
        checkBox.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Stores the owned-only toggle and rebuilds the current tab, which also returns to the first
    /// page.
    /// </summary>
    public void OnHaveHead(bool ishave)
    {
        isHaveShow = ishave;
        OnChangeHeadType(headType);
    }
    /// <summary>
    /// 切换头像图标种类
    /// </summary>
    /// <param name="hType"></param>
    public void OnChangeHeadType(HeadType hType)
    {
        // The check box is hidden by scaling it to zero; RefreshHeadItem shows it again on the
        // chosen item.
        checkBox.transform.localScale = Vector3.zero;
        headType = hType;
        pageNum = 0;
        int total = 0;
        int remainder = 0;
        tempList.Clear();
        HeadData data = null;
        // With AllIcon and the toggle off, tempList stays empty and RefreshAllIcon pages over
        // allHeadIcon directly; with the toggle on, tempList holds new HeadData copies of the
        // owned entries, so later changes to allHeadIcon entries don't reach them until this
        // method runs again.
        if (headType==HeadType.AllIcon)
        {
            if (isHaveShow)
            {
                for (int i = 0; i < allHeadIcon.Count; i++)
                {
                    if (allHeadIcon[i].isHave)
                    {
                        data = new HeadData(allHeadIcon[i].race, allHeadIcon[i].rarity, allHeadIcon[i].cost, allHeadIcon[i].headCfg, allHeadIcon[i].dateTime, allHeadIcon[i].isHave, allHeadIcon[i].isPermanent);
                        tempList.Add(data);
                    }
                }

                total = tempList.Count / pageCount;
                remainder = tempList.Count % pageCount;
            }
            else
            {
                total = allHeadIcon.Count / pageCount;
                remainder = allHeadIcon.Count % pageCount;
            }
        }
        else if (headType == HeadType.CardIcon)
        {
            // The other tabs keep entries whose config Type is 1 (CardIcon), 2 (MatchIcon) or 3
            // (SpecialIcon), limited to owned ones when the toggle is on; they add the allHeadIcon
            // entries themselves, so ownership changes made there show up on these tabs.
            if (isHaveShow)
            {
                for (int i = 0; i < allHeadIcon.Count; i++)
                {
                    if (allHeadIcon[i].headCfg.Type == 1 && allHeadIcon[i].isHave)
                    {
                        data = new HeadData(allHeadIcon[i].race, allHeadIcon[i].rarity, allHeadIcon[i].cost, allHeadIcon[i].headCfg, allHeadIcon[i].dateTime, allHeadIcon[i].isHave, allHeadIcon[i].isPermanent);
                        tempList.Add(allHeadIcon[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < allHeadIcon.Count; i++)
                {
                    if (allHeadIcon[i].headCfg.Type == 1)
                    {
                        data = new HeadData(allHeadIcon[i].race, allHeadIcon[i].rarity, allHeadIcon[i].cost, allHeadIcon[i].headCfg, allHeadIcon[i].dateTime, allHeadIcon[i].isHave, allHeadIcon[i].isPermanent);
                        tempList.Add(allHeadIcon[i]);
                    }
                }
            }
            total = tempList.Count / pageCount;
            remainder = tempList.Count % pageCount;
        }
        else if (headType == HeadType.MatchIcon)
        {
            if (isHaveShow)
            {
                for (int i = 0; i < allHeadIcon.Count; i++)
                {
                    if (allHeadIcon[i].headCfg.Type == 2&& allHeadIcon[i].isHave)
                    {
                        data = new HeadData(allHeadIcon[i].race, allHeadIcon[i].rarity, allHeadIcon[i].cost, allHeadIcon[i].headCfg, allHeadIcon[i].dateTime, allHeadIcon[i].isHave, allHeadIcon[i].isPermanent);
                        tempList.Add(allHeadIcon[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < allHeadIcon.Count; i++)
                {
                    if (allHeadIcon[i].headCfg.Type == 2)
                    {
                        data = new HeadData(allHeadIcon[i].race, allHeadIcon[i].rarity, allHeadIcon[i].cost, allHeadIcon[i].headCfg, allHeadIcon[i].dateTime, allHeadIcon[i].isHave, allHeadIcon[i].isPermanent);
                        tempList.Add(allHeadIcon[i]);
                    }
                }
            }
            total = tempList.Count / pageCount;
            remainder = tempList.Count % pageCount;
          }
        else if (headType == HeadType.SpecialIcon)
        {
            if (isHaveShow)
            {
                for (int i = 0; i < allHeadIcon.Count; i++)
                {
                    if (allHeadIcon[i].headCfg.Type == 3&& allHeadIcon[i].isHave)
                    {
                        data = new HeadData(allHeadIcon[i].race, allHeadIcon[i].rarity, allHeadIcon[i].cost, allHeadIcon[i].headCfg, allHeadIcon[i].dateTime, allHeadIcon[i].isHave, allHeadIcon[i].isPermanent);
                        tempList.Add(allHeadIcon[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < allHeadIcon.Count; i++)
                {
                    if (allHeadIcon[i].headCfg.Type == 3)
                    {
                        data = new HeadData(allHeadIcon[i].race, allHeadIcon[i].rarity, allHeadIcon[i].cost, allHeadIcon[i].headCfg, allHeadIcon[i].dateTime, allHeadIcon[i].isHave, allHeadIcon[i].isPermanent);
                        tempList.Add(allHeadIcon[i]);
                    }
                }
            }
            
            total = tempList.Count / pageCount;
            remainder = tempList.Count % pageCount;
        }
        // Same round-up as in InitHeadIcon; a tab with nothing to show, such as the owned-only
        // special tab when no special avatar is owned, gets pageTotal 0 and an empty page label.
        if (remainder>0)
        {
            remainder = 1;
        }
        pageTotal = total + remainder;
        if (pageTotal > 0)
        {
            pageText.text = (pageNum + 1).ToString() + "/" + pageTotal;
        }
        else
        {
            pageText.text = string.Empty;
        }
        RefreshHeadItem();
    }
    /// <summary>
    /// 点击左按钮
    /// </summary>
    public void OnPageLeft()
    {
        // Stops at the first page, pageNum 0.
        if (pageNum<1)
        {
            return;
        }
        pageNum--;
        pageText.text = (pageNum + 1).ToString() + "/" + pageTotal;
        RefreshHeadItem();
    }
    /// <summary>
    /// 点击右按钮
    /// </summary>
    public void OnPageRight()
    {
        // pageNum is zero-based, so the last page is pageTotal - 1; with pageTotal 3 the button
        // does nothing once pageNum is 2, and nothing at all when pageTotal is 0.
        if (pageNum+1 >= pageTotal)
        {
            return;
        }
        pageNum++;
        pageText.text = (pageNum + 1).ToString() + "/" + pageTotal;
        RefreshHeadItem();
    }
    /// <summary>
    /// 刷新头像item
    /// </summary>
    private void RefreshHeadItem()
    {
        bool isUse = false;

        // There is nothing to rebind before InitHeadIcon has created the item pool.
        if (checkBox==null || HeadObject.Count ==0)
        {
            return;
        }
        checkBox.transform.localScale = Vector3.zero;
        // Each pool slot i is rebound to entry i of the current page of the active tab's list.
        for (int i = 0; i < HeadObject.Count; i++)
        {
            if (headType == HeadType.AllIcon)
            {
                RefreshAllIcon(i,HeadObject[i]);
            }
            else if (headType == HeadType.CardIcon)
            {
                RefreshCardIcon(i, HeadObject[i]);
            }
            else if (headType == HeadType.MatchIcon)
            {
                RefreshMatchIcon(i, HeadObject[i]);
            }
            else if (headType == HeadType.SpecialIcon)
            {
                RefreshSpecialIcon(i, HeadObject[i]);
            }
        }
        // The slot showing the player's current avatar gets the used mark and the check box, and
        // the broadcast makes both OnClickHeadItem here and the preview panel follow it; the loop
        // doesn't stop at a match.
        for (int i = 0; i < HeadObject.Count; i++)
        {
            if (HeadObject[i].CfgInfo !=null && HeadObject[i].CfgInfo.Id ==Player.玩家数据.头像)
            {
                isUse = true;
                HeadObject[i].RefreshUse(true);
                checkBox.rectTransform.parent = HeadObject[i].effectObj.transform;
                checkBox.rectTransform.anchoredPosition3D = Vector3.zero;
                checkBox.transform.localScale = Vector3.one;
                Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UIRefreshHeadPreview, HeadObject[i]);
            }
        }

        // If the current avatar isn't on this page, the check box and the preview go to the first
        // slot.
        if (!isUse)
        {
            checkBox.rectTransform.parent = HeadObject[0].effectObj.transform;
            checkBox.rectTransform.anchoredPosition3D = Vector3.zero;
            checkBox.transform.localScale = Vector3.one;
            Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UIRefreshHeadPreview, HeadObject[0]);
        }
    }
    /// <summary>
    /// 刷新所有头像
    /// </summary>
    private void RefreshAllIcon(int index,UIHeadItem item)
    {
        // Maps a slot to a list position: on the second page (pageNum 1) slot 3 reads entry 3 + 1
        // * 20 = 23; positions past the end clear the slot with SetIcon(null).
        int curIndex = index + pageNum * pageCount;
        // The list read depends on the owned-only toggle, matching how OnChangeHeadType filled
        // tempList for this tab.
        if (isHaveShow)
        {
            if (curIndex>= tempList.Count)
            {
                item.SetIcon(null);
            }
            else
            {
                item.SetIcon(tempList[index + pageNum * pageCount]);
            }
           
        }
        else
        {
            if (curIndex>= allHeadIcon.Count)
            {
                item.SetIcon(null);
            }
            else
            {
                item.SetIcon(allHeadIcon[index + pageNum * pageCount]);
            }
        }
     
        RefreshHeadCheck(item);

    }
    /// <summary>
    /// 刷新卡牌头像
    /// </summary>
    private void RefreshCardIcon(int index, UIHeadItem item)
    {
        // Same page mapping as RefreshAllIcon, always over tempList because this tab's entries are
        // always collected there.
        int curIndex = index + pageNum * pageCount;
        if (curIndex>=tempList.Count)
        {
            item.SetIcon(null);
        }
        else
        {
            item.SetIcon(tempList[index + pageNum * pageCount]);
        }
        RefreshHeadCheck(item);
       
    }
    
    /// <summary>
    /// 刷新匹配头像
    /// </summary>
    private void RefreshMatchIcon(int index, UIHeadItem item)
    {
        // tempList here holds the Type 2 entries collected by OnChangeHeadType.
        int curIndex = index + pageNum * pageCount;
        if (curIndex >= tempList.Count)
        {
            item.SetIcon(null);
        }
        else
        {
            item.SetIcon(tempList[index + pageNum * pageCount]);
        }
        RefreshHeadCheck(item);
    }
    /// <summary>
    /// 刷新特殊头像
    /// </summary>
    private void RefreshSpecialIcon(int index, UIHeadItem item)
    {
        // tempList here holds the Type 3 entries collected by OnChangeHeadType.
        int curIndex = index + pageNum * pageCount;
        if (curIndex >= tempList.Count)
        {
            item.SetIcon(null);
        }
        else
        {
            item.SetIcon(tempList[index + pageNum * pageCount]);
        }
        RefreshHeadCheck(item);
    }

    /// <summary>
    /// Colours an item by ownership; items whose Data is null are left as they are.
    /// </summary>
    private void RefreshHeadCheck(UIHeadItem item)
    {
        if (item != null  && item.Data !=null)
        {
            if (item.Data.isHave)
            {
                item.RefreshHeadColor(true);
            }
            else
            {
                item.RefreshHeadColor(false);
            }          
        }
    }

    /// <summary>
    /// 改变头像回调
    /// </summary>
    private void OnChangeHead(T_headBean head)
    {
        // Rebinds the current page so the used mark and check box move to the avatar now stored in
        // Player.玩家数据.头像.
        RefreshHeadItem();
    }

    /// <summary>
    /// Clones the item template under the grid; the clone takes the template's active state, so it
    /// is switched on explicitly, and its name gets the 1-based index.
    /// </summary>
    private UIHeadItem CreateGrid(int index, HeadData data)
    {
        GameObject item = null;
        item = Instantiate(headItem.gameObject, headGrid.transform);
        item.name = headItem.gameObject.name + index.ToString();
        item.gameObject.SetActive(true);
        UIHeadItem head = item.GetComponent<UIHeadItem>();
        head.SetIcon(data);
        return head;
    }
    /// <summary>
    /// 消息：激活头像
    /// </summary>
    /// <param name="msg"></param>
    public void OnActivateHead(消息_激活头像 msg)
    {
        // The master entry is marked owned first, so tabs and pages rebuilt later show it as
        // owned; ids are treated as unique, as each loop stops at the first match.
        for (int i = 0; i < allHeadIcon.Count; i++)
        {
            if (allHeadIcon[i].headCfg.Id == msg.头像ID)
            {               
               allHeadIcon[i].isHave = true;
                allHeadIcon[i].isPermanent = msg.永久;
                break;
            }
        }

        // The item currently bound to this avatar, if it is on the shown page, also gets its data,
        // colour and expiry time updated so the change shows at once.
        for (int i = 0; i < HeadObject.Count; i++)
        {            
            if (HeadObject[i].CfgInfo != null && msg.头像ID == HeadObject[i].CfgInfo.Id)
            {
                HeadObject[i].Data.isHave = true;
                HeadObject[i].Data.isPermanent = msg.永久;
                HeadObject[i].RefreshHeadColor(true);
                HeadObject[i].Data.dateTime = msg.到期时间;
                break;
            }
        }
    }
    /// <param name="id"></param>
    public void OnBeOverdueHead(int id)
    {
        // Reverse of OnActivateHead for an expired avatar: the master entry and any bound item
        // become unowned and grey.
        for (int i = 0; i < allHeadIcon.Count; i++)
        {
            if (allHeadIcon[i].headCfg.Id == id)
            {
                allHeadIcon[i].isHave = false;
                break;
            }
        }

        for (int i = 0; i < HeadObject.Count; i++)
        {
            if (HeadObject[i].CfgInfo != null && id == HeadObject[i].CfgInfo.Id)
            {
                HeadObject[i].RefreshHeadColor(false);
                HeadObject[i].Data.isHave = false;
                // If the expired avatar is the one in use, its used mark is removed.
                if (Player.玩家数据.头像 == id)
                {
                    HeadObject[i].RefreshUse(false);
                }
                break;
            }
        }

        // The check box is hidden when the expired avatar is the selected one.
        if (selectedItem != null && selectedItem.CfgInfo != null && selectedItem.CfgInfo.Id==id)
        {
            checkBox.transform.localScale = Vector3.zero;
        }
    }
}
