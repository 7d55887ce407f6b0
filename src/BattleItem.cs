/*
 * Draws one island or stage on a campaign war map and handles taps on it. Refresh picks the
 * progress frame, icon, boss card art and scale from the 关卡 data, then chooses one of three
 * states: locked (no record and too few island wins in the required campaign), unlocked without a
 * record, or with a record showing wins out of 完成所需通关次数. When a locked item becomes unlocked it
 * sets isPlayUnlockEffect and gives WarMap a scroll target, and PlayUnlockEffect later fades icon
 * and boss art to full color. OnClick either explains the unlock condition or hands the stage to
 * WarMap.ShowBattleDesc.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleItem : MonoBehaviour {
    [SerializeField] public Image imageIcon;
    [SerializeField] public Image imageProgressBG;
    [SerializeField] public Text 完成次数;
    public TweenColor tcImage;
    public TweenColor bossTween;
    public 关卡 _关卡;
    public 玩家关卡记录 关卡记录;
    /// <summary>
    /// Keeps the outcome of the previous Refresh, so a later Refresh that finds the item unlocked
    /// can tell it has just changed from locked and start the unlock effect.
    /// </summary>
    private bool isLock = false;
    public bool isPlayUnlockEffect = false;

    /// <summary>
    /// Found on the child named "tip" in Awake; if that child is absent, Awake throws.
    /// </summary>
    private TweenScale 关卡TipSacle;

    public Image imageFlag;
    public Image imageBoss;
    public int 本战役小岛胜利次数;
    public GameObject goWarMap;
    public WarMap warMap;

    private void Awake() {
        关卡TipSacle = transform.Find("tip").GetComponent<TweenScale>();
    }

    private void Start() {
        // Both WarMap references are looked up by scene path here; OnClick repeats the lookup
        // while either is still null.
        goWarMap = GameObject.Find("ScenePVE/Canvas/goWarMap");
        warMap = goWarMap.GetComponent<WarMap>();
    }

    /// <summary>  可能是关卡 可能是岛屿   </summary>
    public void Refresh(关卡 mBattle, 玩家关卡记录 mRecord) {
        _关卡 = mBattle;
        关卡记录 = mRecord;
        // Without a current campaign nothing is drawn, although _关卡 and 关卡记录 are already stored.
        if (Player.当前战役 == null) return;
        if (_关卡.关卡类型 == (int)关卡类型.Boss) {
            imageProgressBG.sprite = CustomResources.GetSpriteByName("UI/warmap_imgBoss");
        }
        else {
            imageProgressBG.sprite = CustomResources.GetSpriteByName("UI/warmap_imgbattle");
        }

        imageIcon.sprite = CustomResources.GetSpriteByName("Islands/" + _关卡.图标名称);
        imageIcon.SetNativeSize();
        imageFlag.SetNativeSize();
        // Icon names ending in "boss" get full scale and the lowest offset, names ending in "m"
        // get 0.9, all others 0.8, so the progress frame sits under islands of different sizes.
        if (mBattle.图标名称.EndsWith("boss")) {
            imageProgressBG.rectTransform.localScale = Vector3.one;
            imageProgressBG.transform.localPosition = new Vector2(0, -160f);
        }
        else if (mBattle.图标名称.EndsWith("m")) {  //大一点的岛屿
            imageProgressBG.rectTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            imageProgressBG.transform.localPosition = new Vector2(0, -115f);
        }
        else {
            imageProgressBG.rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            imageProgressBG.transform.localPosition = new Vector2(0, -85f);
        }

        if (_关卡.关卡图标显示卡牌编号 > 0) {
            dCard boss卡 = DBtools.GetCardMod(_关卡.关卡图标显示卡牌编号);
            if (boss卡!=null) {
                imageBoss.sprite = CustomResources.GetSpriteByName(boss卡.图片精灵);
                imageBoss.SetNativeSize();
                // Sets the pivot to the sprite's own pivot in normalized units, e.g. a pivot of
                // (50, 20) in a 100x80 sprite gives (0.5, 0.25), so the card art anchors the way
                // its sprite was authored.
                imageBoss.rectTransform.pivot = new Vector2(imageBoss.sprite.pivot.x / imageBoss.sprite.rect.size.x, imageBoss.sprite.pivot.y / imageBoss.sprite.rect.size.y);
            }
        }
        // Copies the icon's color as it stands before this Refresh changes it, so the boss art
        // matches any tint or fade left from earlier.
        imageBoss.color = new Color(imageIcon.color.r, imageIcon.color.g, imageIcon.color.b, imageIcon.color.a);

        if (关卡记录==null) {
            //大岛和大岛上的小岛 需要解锁
            if (_关卡.挑战需完成的关卡数 > 0) {
                本战役小岛胜利次数 = 0;
                if (_关卡.挑战需完成的战役编号> 0) {
                    玩家战役记录 记录 = Player.获取玩家战役记录(_关卡.挑战需完成的战役编号);
                    if (记录!=null) {
                        本战役小岛胜利次数 = 记录.小岛获胜次数;
                    }
                }

                imageIcon.sprite = CustomResources.GetSpriteByName("Islands/" + _关卡.图标名称);
                imageIcon.SetNativeSize();
                // Example: 挑战需完成的关卡数 3 with 2 island wins stays locked with a dark translucent
                // tint and hides frame, flag and boss art.
                if (本战役小岛胜利次数 < _关卡.挑战需完成的关卡数) {
                    imageIcon.color = new Color(0.06f,0.06f,0.06f,0.75f);
                    imageProgressBG.gameObject.SetActive(false);
                    imageFlag.gameObject.SetActive(false);
                    imageBoss.gameObject.SetActive(false);
                    isLock = true;
                }
                else {
                    完成次数.text = "0/" + _关卡.完成所需通关次数;
                    imageProgressBG.gameObject.SetActive(true);
                    imageFlag.gameObject.SetActive(false);
                    imageBoss.gameObject.SetActive(false);
                    if (_关卡.关卡图标显示卡牌编号 > 0) {
                        imageBoss.gameObject.SetActive(true);
                    }
                    // Only the first item to unlock sets WarMap's scroll target; iUnlockMoveX is
                    // 960 minus the parent's x minus 坐标X, e.g. parent at 100 and 坐标X 400 gives
                    // 460.
                    if (isLock) {  //播放解锁动画
                        isPlayUnlockEffect = true;
                        if (!WarMap.Instance.isPlayUnlockEffect) {
                            WarMap.Instance.isPlayUnlockEffect = true;
                            WarMap.Instance.iUnlockMoveX = 960f - this.transform.parent.localPosition.x - _关卡.坐标X;
                        }
                    }
                    isLock = false;
                }
            }
            else {
                完成次数.text = "0/" + _关卡.完成所需通关次数;
                imageFlag.gameObject.SetActive(false);
                imageBoss.gameObject.SetActive(false);
                if (_关卡.关卡图标显示卡牌编号 > 0) {
                    imageBoss.gameObject.SetActive(true);
                }
            }
        }
        else {

            // The text caps at the requirement: 5 wins of 3 shows "3/3", 2 wins shows "2/3".
            完成次数.text = 关卡记录.胜利次数 > _关卡.完成所需通关次数 ?
                _关卡.完成所需通关次数 + "/" + _关卡.完成所需通关次数 :
                关卡记录.胜利次数 + "/" + _关卡.完成所需通关次数;
            // Reaching the requirement swaps the progress frame for the flag and hides the boss
            // art.
            if (关卡记录.胜利次数 >= _关卡.完成所需通关次数) {
                imageProgressBG.gameObject.SetActive(false);
                imageFlag.gameObject.SetActive(true);
                imageBoss.gameObject.SetActive(false);
            }
            else {
                imageFlag.gameObject.SetActive(false);
                imageBoss.gameObject.SetActive(false);

                if (_关卡.关卡图标显示卡牌编号 > 0) {
                    imageBoss.gameObject.SetActive(true);
                }
            }
        }
        // The boss art is set to 1.3 scale on every Refresh, whatever branch ran.
        imageBoss.transform.localScale = Vector3.one * 1.3f;
    }

    public void OnClick() {
        // While a WarMap reference is missing, the click only looks it up and returns; the next
        // click proceeds.
        if (goWarMap == null) {
            goWarMap = GameObject.Find("ScenePVE/Canvas/goWarMap");
            return;
        }
        if (warMap == null) {
            warMap = goWarMap.GetComponent<WarMap>();
            return;
        }
        // Only a locked item with no record shows the unlock message, which fills in the required
        // count and the current wins as "wins/required".
        if (关卡记录==null && isLock) {
            int 总挑战数 = 0;
            战役 战役 = PveDB.获取战役(_关卡.挑战需完成的战役编号);
            if (战役 != null) {
                总挑战数 = 战役.总挑战数;
            }
            MessageBox.ShowMessage("解锁条件", UITool.添加换行符(
               string.Format(LanguageTool.GetTextByKey("小岛解锁次数"), _关卡.挑战需完成的关卡数, 本战役小岛胜利次数 + "/" + _关卡.挑战需完成的关卡数
               )), MessageBoxButtonChoice.Ok);
            MessageBox.winBox.message.alignment = TextAnchor.MiddleCenter;
            return;
        }
        warMap.ShowBattleDesc(_关卡);
    }

    public void PlayUnlockEffect(float delay) {
        // Runs once per unlock: the flag is cleared, so later calls do nothing until Refresh sets
        // it again.
        if (!isPlayUnlockEffect) return;
        isPlayUnlockEffect = false;
        // Both tweens start after the given delay and fade from their current colors to opaque
        // white; only tcImage's duration is set here.
        tcImage.delay = delay;
        bossTween.delay = delay;
        tcImage.duration = 1f;
        tcImage.from = imageIcon.color;
        bossTween.from = imageBoss.color;
        tcImage.to = new Color(1f, 1f, 1f, 1f);
        bossTween.to = tcImage.to;
        tcImage.ResetToBeginning();
        tcImage.PlayForward();
        bossTween.ResetToBeginning();
        bossTween.PlayForward();


    }
}
