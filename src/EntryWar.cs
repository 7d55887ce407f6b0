/*
 * Draws one campaign entry on the world map and routes taps on it. RefreshInfo fills background,
 * race icon, name and island art from a 战役, decides warStatus, and sums the progress text from the
 * player's stage records. A campaign with 主要种族最少卡牌数量 above zero counts as unlocked when the player
 * has a record for it; one without that requirement is unlocked once a record exists and otherwise
 * keeps its earlier status. OnClick shows the unlock condition for 未解锁 and opens the campaign's
 * war map for 已解锁.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntryWar : MonoBehaviour {
    public enum 战役状态 {
        未解锁,
        已解锁,
        已解锁需购买,
    }
    public Button ButtonEntry;
    public Image ImageBG;
    public Text TextName;
    public Text TextProgress;
    public Image ImageProgressBG;
    public Image ImageIsland1;
    public Image ImageIsland2;
    public Text TextInfo;
    public Image imageRace;
    public Material disColorRace;
    public 战役 war;
    public Image lockImage;
    public Button buyWarBtn;
    public Text buyWarPrice;
    public Material materialDisColor;
    public 战役状态 warStatus = 战役状态.未解锁;

    public TweenScale tipScale;
    public Text btnText;
    private void Awake() {
        // The label's scene text serves as the lookup key and is replaced by its translated
        // string.
        btnText.text = LanguageTool.GetTextByKey(btnText.text);
        tipScale = transform.Find("tip").GetComponent<TweenScale>();
    }

    private void Start() {
        ButtonEntry.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Only the true branch applies the grey race material; false hides the lock and buy button but
    /// leaves the material as it was.
    /// </summary>
    public void ShowLock(bool isLock) {
        if (isLock) {
            imageRace.material = disColorRace;
            lockImage.gameObject.SetActive(true);
            buyWarBtn.gameObject.SetActive(true);
        }
        else {
            lockImage.gameObject.SetActive(false);
            buyWarBtn.gameObject.SetActive(false);
        }
    }

    public void OnClick() {
        if (warStatus == 战役状态.未解锁) {
            // The message fills in the race name and the required count, or 100 when 主要种族限制 is 0
            // or less.
            MessageBox.ShowMessage("解锁条件", "<size=40>" +
                UITool.添加换行符(string.Format(LanguageTool.GetTextByKey("战役解锁条件"), LanguageTool.GetTextByKey(((种族枚举)war.主要种族限制).ToString()), war.主要种族限制 > 0 ? war.主要种族最少卡牌数量 : 100))
                + "</size>", MessageBoxButtonChoice.Ok);
        }
        if (warStatus == 战役状态.已解锁) {
            // A stored 0 under the campaign name means it was never opened; storing 1 keeps the
            // new-campaign tip hidden on later RefreshInfo calls.
            if (PlayerPrefs.GetInt(war.名称) == 0) {
                PlayerPrefs.SetInt(war.名称, 1);
            }
            if (tipScale.gameObject.activeInHierarchy) {
                tipScale.gameObject.SetActive(false);
            }
            // Type 1 makes ScenePVE open the campaign description and reset the map index.
            ScenePVE.Instance.ShowWarMap(war, 1);
        }
    }

    public void RefreshInfo(战役 mWar, int 总通关数)     {
        war = mWar;
        ImageBG.sprite = CustomResources.GetSpriteByName("Env/" + mWar.背景图文件名);
        if (mWar.主要种族最少卡牌数量 > 0) {
            imageRace.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + mWar.主要种族限制 + "_L");
            imageRace.gameObject.SetActive(true);
        }
        else {
            imageRace.gameObject.SetActive(false);
        }

        TextName.text = LanguageTool.GetTextByKey(mWar.名称);
        ImageIsland1.sprite = CustomResources.GetSpriteByName("Islands/" + mWar.小岛图标名称);
        ImageIsland2.sprite = CustomResources.GetSpriteByName("Islands/" + mWar.大岛图标名称);

        if (mWar.主要种族最少卡牌数量 > 0)  {
            if (Player.玩家数据.获取战役记录(mWar.编号)!=null) {
                ImageProgressBG.gameObject.SetActive(true);
                ImageBG.material = null;
                warStatus = 战役状态.已解锁;
                ShowLock(false);
                TextInfo.text = string.Format(LanguageTool.GetTextByKey("卡组中卡牌数量要求"), LanguageTool.GetTextByKey(((种族枚举)mWar.主要种族限制).ToString()), mWar.主要种族最少卡牌数量);
                // The tip plays only while the flag saved under the campaign name is still 0.
                if (PlayerPrefs.GetInt(mWar.名称)==0) {
                    tipScale.gameObject.SetActive(true);
                    tipScale.enabled = true;
                }
            }
            else {
                ImageProgressBG.gameObject.SetActive(false);
                ImageBG.material = materialDisColor;
                warStatus = 战役状态.未解锁;
                ShowLock(false);
                TextInfo.text = string.Format((LanguageTool.GetTextByKey("解锁条件:")+ "\n" + LanguageTool.GetTextByKey("拥有{0}卡牌{1}张")),
                    LanguageTool.GetTextByKey(((种族枚举)mWar.主要种族限制).ToString()), war.主要种族限制 > 0 ? war.主要种族最少卡牌数量 : 100);
            }
        }
        else {
            TextInfo.text = string.Empty;
        }

        玩家战役记录 记录 = Player.获取玩家战役记录(mWar.编号);
        if (记录==null) {
            TextProgress.text = string.Format( "<color=#ff0000>0</color><color=#ffffff>/{0}</color>", mWar.总挑战数);
        }
        else {
            //实际完成 如果胜利次数大于完成所需通关次数 就等于 完成所需通关次数
            int 实际完成 = 0;
            // Island stages count at most 完成所需通关次数, other stages add every win: an island needing
            // 3 with 5 wins adds 3, a boss stage with 2 wins adds 2; records whose stage number is
            // not in this campaign are skipped.
            foreach (玩家关卡记录 关卡记录 in 记录.关卡记录列表)  {
                关卡 关卡 = mWar.获取关卡(关卡记录.编号);
                if (关卡!=null) {
                    //判断胜利次数是否大于关卡记录 再判断是否大于 完成所需通关次数
                    if (关卡.关卡类型 == (int)关卡类型.小岛 && 关卡记录.胜利次数 >= 关卡.完成所需通关次数) {
                        实际完成 += 关卡.完成所需通关次数;
                    }
                    else {
                        实际完成 += 关卡记录.胜利次数;
                    }
                }
            }

            TextProgress.text = string.Format("<color=#ffffff>{0}/{1}</color>", 实际完成, mWar.总挑战数);
            ImageProgressBG.gameObject.SetActive(true);
            // Any record unlocks the entry and clears the grey background, replacing the locked
            // state set above.
            ImageBG.material = null;
            warStatus = 战役状态.已解锁;
            ShowLock(false);
        }
    }
}
