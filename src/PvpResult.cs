/*
 * Shows the player's rank after a PvP match and animates the score gain. PlayEffect works out the
 * score inside the current rank, the new total and the new rank, and saves the new total into
 * Player.玩家数据 at once. It then starts RankEffect, which counts the gain up one point every 0.04
 * seconds. When the count reaches the old rank's span, an ast effect is spawned and the icons and
 * star text switch to the new rank.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PvpResult : MonoBehaviour
{
    public Text textPlayerName;
    //标签
    public Text textPlayerRank;
    public TweenScale tsPlayerRank1;
    public Text textPlayerRank2;
    public TweenScale tsPlayerRank2;

    public Text textRankScore;
    public Image imageRankScoreProgress;

    public Image bigIcon;
    public Image smallIcon;

    /// <summary>
    /// Width of a rank's score range, taken as the difference of two consecutive 获取段位分数上限 values;
    /// both start at 100.
    /// </summary>
    private int _maxScroe = 100;
    private int _oldMaxScore = 100;
    private int _oldScroe;
    private int _addScore;
    private int _newRank;
    private int _newScroe;

    public GameObject ast;
    public Text addValue;
    private int rankIndex;
    public int 玩家段位;
    private bool 是否升段;

    public void InfoInit(int currentRank)
    {
        textPlayerRank.text = SrcFactory.t_arenaRankContainer.GetBean(currentRank).Star.ToString();
        textPlayerRank2.text = SrcFactory.t_arenaRankContainer.GetBean(currentRank).Star.ToString();
    }

    public void PlayEffect(int Scroe)
    {
        玩家段位 = Player.获取玩家段位(Player.玩家数据.段位积分);
        var sprite = UITool.获取段位框(玩家段位);
        bigIcon.sprite = sprite;
        smallIcon.sprite = sprite;
        textPlayerName.text = Player.名称;
        _addScore = Scroe;
        rankIndex = 玩家段位;
        // Score inside the current rank: if 获取段位分数上限(rankIndex - 1) returns 200 and 段位积分 is 250,
        // this is 50; for rank 1 or below the raw score is used.
        _oldScroe = rankIndex - 1 > 0 ? Player.玩家数据.段位积分 - Player.获取段位分数上限(rankIndex - 1) : Player.玩家数据.段位积分;
        _newScroe = Player.玩家数据.段位积分 + Scroe;
        _newRank = Player.获取玩家段位(_newScroe);

        是否升段 = _newRank > 玩家段位;
        if (是否升段)
        {
            int j = Player.获取段位分数上限(_newRank);
            int t = Player.获取段位分数上限(_newRank - 1);
            _maxScroe = j - t;
            int k = Player.获取段位分数上限(玩家段位);
            int q = Player.获取段位分数上限(玩家段位 - 1);
            _oldMaxScore = k - q;
        }
        else
        {
            int l = Player.获取段位分数上限(玩家段位);
            int w = Player.获取段位分数上限(玩家段位 - 1);
            _maxScroe = l - w;
            _oldMaxScore = _maxScroe;
        }
        // Written before the animation starts, so 段位历史最佳 and 刷新玩家段位 already see the new total.
        Player.玩家数据.段位积分 = _newScroe;
        if (Player.玩家数据.段位历史最佳 < Player.玩家数据.段位积分)
            Player.玩家数据.段位历史最佳 = Player.玩家数据.段位积分;
        PvpControl.Instance.刷新玩家段位();
        StartCoroutine("RankEffect");
    }

    private IEnumerator RankEffect()
    {
        var finalRank = 0;
        var maxScore = _oldMaxScore;
        // The bound is inclusive so the last step shows the full gain; a negative gain skips the
        // loop entirely.
        for (var i = 0; i <= _addScore; i++)
        {
            yield return new WaitForSeconds(0.04f);
            if (maxScore <= _oldScroe + i)
            {
                GameObject a = (GameObject)Instantiate(ast);
                a.transform.SetParent(textPlayerRank.transform);
                a.transform.localPosition = new Vector2(0f, 25f);
                a.transform.localScale = new Vector2(1.5f, 1f);
                finalRank++;
                _oldScroe -= _oldMaxScore;
                var sprite = UITool.获取段位框(_newRank);
                textPlayerRank.text = SrcFactory.t_arenaRankContainer.GetBean(_newRank).Star.ToString();
                textPlayerRank2.text = SrcFactory.t_arenaRankContainer.GetBean(_newRank).Star.ToString();
                bigIcon.sprite = sprite;
                smallIcon.sprite = sprite;
                maxScore = _maxScroe;
            }
            textRankScore.text = (_oldScroe + i) + "/" + maxScore;
            addValue.text = i.ToString();
            // Bar width is 18 plus 342 times the fill ratio: with _oldScroe 50, i 10, maxScore 300
            // and no promotion, 342 * 60 / 300 + 18 = 86.4.
            imageRankScoreProgress.rectTransform.sizeDelta = new Vector2(342 * (float)(_oldScroe + i) / maxScore + 18, imageRankScoreProgress.rectTransform.sizeDelta.y);
        }
    }
}
