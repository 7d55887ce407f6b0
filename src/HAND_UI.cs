/*
 * Ties one player's nine board cells to the shared grid and drives that player's king feedback.
 * This covers a floating damage or heal number, a health blink, a shake with falling rocks on
 * damage, and sounds. 初始化 gives each cell its player and coordinates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HAND_UI : MonoBehaviour
{
    public bool LeftHand;
    public Transform 国王位置;
    public SpriteRenderer 国王UI;
    public Transform 拳头特效位置;
    public Transform[] 各横列特效位置;
    public BattleCell[] CELLS = new BattleCell[9];
    int playerindex;
    public Animator HP动画;
    public ParticleSystem 大石头掉落;
    public ParticleSystem 小石头掉落;
    BattleUI_Sys sys;
    void Start()
    {

    }

    void Update()
    {

    }

    internal void 初始化(BattleUI_Sys battleUI_Sys, int index)
    {
        sys = battleUI_Sys;
        playerindex = index;
        // isleft holds when LeftHand matches whether this is player 0, and decides whether each
        // row fills from column 0 up or from column 2 down.
        bool isleft = LeftHand == (playerindex == 0);
        int x = isleft ? 0 : 2; int y = 0;
        for (int i = 0; i < 9; i++)
        {
            CELLS[i].初始化(battleUI_Sys, playerindex, x, y);
            // The shared grid offsets columns by three per player: player 0 gets columns 0 to 2
            // and player 1 gets 3 to 5. E.g. with isleft false, CELLS[4] lands at local x 1, y 1.
            battleUI_Sys.CellsGird[x + playerindex * 3, y] = CELLS[i];
            if (isleft)
            {
                x++;
                if (x > 2)
                {
                    x -= 3;
                    y++;
                }
            }
            else
            {
                x--;
                if (x < 0)
                {
                    x = 2;
                    y++;
                }
            }
        }
    }

    internal void 显示卡牌可用区域(BattleUI_HandCard 当前使用卡牌)
    {
        for (int i = 0; i < CELLS.Length; i++)
            CELLS[i].显示卡牌可用区域(当前使用卡牌);
    }

    internal void PopDam(int 攻击, float delay)
    {
        StartCoroutine(popdam(攻击, delay));
    }
    IEnumerator popdam(int 攻击, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        // Positive values are damage shown with a minus; zero or negative is healing shown with a
        // plus and the absolute value.
        var go = Instantiate(攻击 > 0 ? sys.PcDamprefab : sys.PcHealprefab);
        var t = go.GetComponentInChildren<Text>();
        t.text = (攻击 > 0 ? "-" : "+") + Math.Abs(攻击);
        go.transform.SetParent(sys.公告位置);
        go.transform.position = 国王位置.position;
        go.transform.localScale = Vector3.one * 1.4f;
        HP动画.SetTrigger("blink");
        sys.更新玩家血条();
        if (攻击 > 0)
        {
            国王UI.color = Color.red;
            SoundSys.播放音效组("受伤");
            // Big rocks fall only for damage above 1, small rocks for any damage.
            if (攻击 > 1)
            {
                var go2 = Instantiate(大石头掉落.gameObject, 大石头掉落.transform.position, 大石头掉落.transform.rotation);
                go2.transform.parent = 大石头掉落.transform.parent;
                go2.SetActive(true);
            }
            var go1 = Instantiate(小石头掉落.gameObject, 小石头掉落.transform.position, 小石头掉落.transform.rotation);
            go1.transform.parent = 小石头掉落.transform.parent;
            go1.SetActive(true);
            var stpos = 国王UI.transform.localPosition;
            // The shake starts at 2 units per damage point and alternates sides, shrinking by 0.9
            // until 3 or less. Damage 5 gives 10 left, 9 right, 8.1 left and so on; damage 1 gives
            // 2 then 1.8 and stops.
            var dv = Vector3.left * 攻击 * 2;
            国王UI.transform.localPosition = stpos + dv;
            yield return 0;
            dv *= 0.9f;
            国王UI.transform.localPosition = stpos - dv;
            yield return 0;
            国王UI.color = Color.white;
            while (dv.sqrMagnitude > 3f * 3f)
            {
                dv = -dv * 0.9f;
                国王UI.transform.localPosition = stpos - dv;
                yield return 0;
            }
            国王UI.transform.localPosition = stpos;
        }
        else
        {
            SoundSys.播放音效组("回复");
        }

    }
    public void bang()
    {
        // With LeftHand set these return without a sound.
        if (LeftHand) return;
        SoundSys.播放音效组("拳头撞击");
    }
    public void whoo()
    {
        if (LeftHand) return;
        SoundSys.播放音效组("拳头挥动");

    }
}
