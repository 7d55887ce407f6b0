/*
 * One level node on the star-sea map. PveTournament calls Refresh with the node's position and
 * level data. Refresh picks the passed, locked or unlocked look by comparing today's clear count
 * with the node index and its unlock requirement. A node that turns from locked to unlocked marks
 * a pending effect on itself and on PveTournament, and PlayUnlockEffect later fades it in once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PveTourItem : MonoBehaviour
{
    /// <summary>
    /// 图标
    /// </summary>
    [SerializeField]
    public UnityEngine.UI.Image imageIcon;
    /// <summary>
    /// 图标颜色表现组件
    /// </summary>
    public TweenColor tcImage;
    /// <summary>
    /// 岛屿数据
    /// </summary>
    public 活动特殊关卡 _关卡;
    public float 坐标X;
    public float 坐标Y;

    /// <summary>
    /// Lock state from the previous Refresh. It has to persist between calls so a change from
    /// locked to unlocked can be detected.
    /// </summary>
    bool isLock;
    /// <summary>
    /// 需要播放解锁效果
    /// </summary>
    public bool isPlayUnlockEffect;
    public int 挑战需完成的关卡数;

    /// <summary>
    /// 已经通关的标志
    /// </summary>
    public UnityEngine.UI.Image imageFlag;
    public Image imageBoss;
    public TweenColor bossTween;

    /// <summary>
    /// 索引（顺序）
    /// </summary>
    public int index;
    /// <summary>
    /// 该关卡是否已经通关了
    /// </summary>
    public bool isPass;

    void Start()
    {
        tcImage = GetComponent<TweenColor>();
        imageIcon = GetComponent<Image>();
    }

    /// <summary>
    /// 刷新图标
    /// </summary>
    public void Refresh(int mIndex, 活动特殊关卡 pveBatte)
    {
        index = mIndex;
        _关卡 = pveBatte;
        // index and _关卡 are stored even without a current campaign; only the visual update is
        // skipped.
        if (Player.当前战役 == null) return;
        imageIcon.sprite = CustomResources.GetSpriteByName("Islands/" + _关卡.图标名称);
        imageIcon.SetNativeSize();
        imageBoss.color = new Color(imageIcon.color.r, imageIcon.color.g, imageIcon.color.b, imageIcon.color.a);
        if (_关卡.关卡图标显示卡牌编号 > 0)
        {
            var dCardInfo = DBtools.GetCardMod(_关卡.关卡图标显示卡牌编号);
            if (dCardInfo != null)
            {
                imageBoss.sprite = CustomResources.GetSpriteByName(dCardInfo.图片精灵);
                imageBoss.SetNativeSize();
                // The sprite pivot is in pixels and the RectTransform pivot is normalized. A pivot
                // of (50, 20) on a 100×80 sprite gives (0.5, 0.25), so the card art keeps its
                // anchor point.
                imageBoss.rectTransform.pivot = new Vector2(
                imageBoss.sprite.pivot.x / imageBoss.sprite.rect.size.x,
                imageBoss.sprite.pivot.y / imageBoss.sprite.rect.size.y);
            }
        }

        //通关次数大于对应的索引则为已近通关过
        if (Player.玩家数据.星海今日通关数 > index)
        {
            imageFlag.gameObject.SetActive(true);
            imageBoss.gameObject.SetActive(false);
            isPass = true;
        }
        else
        {
            // Example: with 2 clears today, indexes 0 and 1 took the passed branch above. Below,
            // index 2 with a requirement of 2 is unlocked, and index 3 with a requirement of 3
            // stays locked.
            isPass = false;

            //未解锁
            if (Player.玩家数据.星海今日通关数 < 挑战需完成的关卡数)
            {
                // Locked nodes are drawn as a dark, mostly opaque silhouette. PlayUnlockEffect
                // later tweens from this color to white.
                imageIcon.color = new Color(0f, 0f, 0f, 0.745f);
                imageFlag.gameObject.SetActive(false);
                imageBoss.gameObject.SetActive(false);

                isLock = true;
            }
            else  //已解锁
            {
                imageFlag.gameObject.SetActive(false);
                imageBoss.gameObject.SetActive(true);

                // Only a node that was locked in the previous Refresh gets the effect. Its boss
                // stays hidden until PlayUnlockEffect shows it.
                if (isLock)
                {
                    imageBoss.gameObject.SetActive(false);
                    isPlayUnlockEffect = true;
                    if (!PveTournament.Instance.isPlayUnlockEffect)
                    {
                        PveTournament.Instance.isPlayUnlockEffect = true;
                    }
                }

                isLock = false;
            }
        }
    }

    public void OnClick()
    {
        // 没有解锁岛屿
        if (isLock)
        {
            // Tells the player how many clears unlock this node.
            MessageBox.ShowMessage("解锁条件", string.Format(LanguageTool.GetTextByKey("完成") + UITool.添加颜色("00ff00", Convert.ToString(挑战需完成的关卡数) + LanguageTool.GetTextByKey("场"))), MessageBoxButtonChoice.Ok, null, null);
            return;
        }

        if (isPass) return;

        PveTournament.Instance.显示关卡信息(_关卡, index);
    }


    /// <summary>
    /// 播放解锁效果
    /// </summary>
    public void PlayUnlockEffect(float delay)
    {
        // One-shot: clearing the pending flag stops a later UnlockItem pass from replaying the
        // effect.
        if (!isPlayUnlockEffect)
        {
            return;
        }

        isPlayUnlockEffect = false;
        tcImage.delay = delay;
        bossTween.delay = delay;
        // Only the icon tween gets a duration here. The boss tween keeps its configured duration
        // but shares the delay and the target color.
        tcImage.duration = 1;
        tcImage.from = imageIcon.color;
        bossTween.from = imageBoss.color;
        tcImage.to = new Color(1, 1, 1, 1);
        bossTween.to = tcImage.to;
        tcImage.ResetToBeginning();
        tcImage.PlayForward();
        bossTween.ResetToBeginning();
        bossTween.PlayForward();
        imageBoss.gameObject.SetActive(true);
    }
}
