/*
 * Drives one race filter button. Awake finds the RaceItem image with its Button and the LimitIcon
 * child and hooks the click. Refresh binds a race index, unlocks the button and loads its normal
 * and selected sprites. A click selects an unlocked, unselected race, stores 1 under "Race"+index
 * in PlayerPrefs and reports the index through SelectRace. CancelSelect reverses this and stores
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class RaceFilter : MonoBehaviour {

    public Action<int> SelectRace;
    [HideInInspector]
    public int RaceIndex;//总种族index
    #region 组件
    Button RaceFilterBtn;
    public Image IconImage;//button图片
    public Image RaceFilerImage;//长条图片
    public bool isSelected;//是否选中
    public bool isLocked = true;
    Image LimteIcon;
    #endregion
    public Color mGary;
    #region 颜色
    Color mLockColor;
    #endregion
    Sprite SelectSprite;
    Sprite noSelectSprite;
    #region 生命周期
    void Awake()
    {
        IconImage = transform.Find("RaceItem").GetComponent<Image>();
        LimteIcon = transform.Find("LimitIcon").GetComponent<Image>();
        RaceFilterBtn = IconImage.transform.GetComponent<Button>();
        RaceFilterBtn.onClick.AddListener(FilterCard);
        // Grey tint for unselected races; mLockColor below is half-transparent black for locked
        // ones.
        mGary = new Color(0.494F, 0.494F, 0.494F);


        mLockColor = new Color (0, 0, 0, 0.5f);
    }
    // Use this for initialization
    public void Start () {
        if (isSelected == true)
        {
            IconImage.color = Color.white;
        }
        // Locked buttons cannot be clicked and get mLockColor, overriding the white of a selected
        // one.
        RaceFilterBtn.enabled = !isLocked;
        if (isLocked == true) {
            IconImage.color = mLockColor;
        }
    }
    #endregion
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="Index">Index.</param>
    public void Refresh(int Index)
    {
        RaceIndex = Index;
        LimteIcon.gameObject.SetActive (false);
        isLocked = false;
        RaceFilterBtn.enabled = !isSelected;
        // A negative index drops the number from the sprite name: index 3 gives
        // "RaceIcons/btn_race_img3_n", while -1 gives "RaceIcons/btn_race_img_n".
        noSelectSprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + ((RaceIndex >= 0)?RaceIndex + "":string.Empty) + "_n");
        SelectSprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + ((RaceIndex >= 0)?RaceIndex + "":string.Empty) + "_L");
        if (isSelected == true)
        {
            IconImage.color = Color.white;
            IconImage.sprite = SelectSprite;
        }
        else
        {
            IconImage.color= mGary;
            IconImage.sprite = noSelectSprite;
        }

        RaceFilterBtn.enabled = !isLocked;
        if (isLocked == true)
        {
            IconImage.color = mLockColor;

        }
    }
    #region 点击按钮
    void FilterCard()
    {
        // Only an unlocked, unselected race reacts, so a click only moves from unselected to
        // selected; CancelSelect is the way back. Disabling the button afterwards blocks repeat
        // clicks.
        if (isLocked == true || isSelected == true)
            return;
        isSelected = !isSelected;
        RaceFilterBtn.enabled = !isSelected;
        if (isSelected == true)
        {
            PlayerPrefs.SetInt("Race"+ RaceIndex,1);
            IconImage.color = Color.white;
            IconImage.sprite = SelectSprite;
        }
        if(SelectRace!=null)
        {
            SelectRace(RaceIndex);
        }
    }
    #endregion
    #region 取消当前选中项
    public void CancelSelect()
    {
       
        isSelected = false;
        IconImage.sprite = noSelectSprite;
        IconImage.color = mGary;
        // Stores 0 under the same "Race"+index key that FilterCard sets to 1, and re-enables the
        // button so the race can be picked again.
        PlayerPrefs.SetInt("Race"+RaceIndex,0);
        RaceFilterBtn.enabled = true;

    }
    #endregion
}
