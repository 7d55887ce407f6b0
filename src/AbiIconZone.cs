/*
 * Shows one icon per unit ability and plays a "BANG" trigger on that ability's animator when the
 * ability switches on or off. 刷新 sets each icon from the matching UnitData value and tests that
 * same condition against a cached bool per ability. The cached bools belong to the UnitData
 * instance last passed in. 隐藏 turns every icon off and forgets that instance. Changes animate only
 * when later calls pass that same object.
 */
using UnityEngine;

public class AbiIconZone : MonoBehaviour
{

    public GameObject 先攻;
    public GameObject 践踏;
    public GameObject 护甲;
    public GameObject 辟邪;
    public GameObject 帷幕;
    public GameObject 回命;
    public GameObject 沉默;
    public GameObject 连击;
    public GameObject 协战;
    public GameObject 亡语;
    public GameObject 守军;
    public GameObject 触发式异能;
    public GameObject 传承;
    public Animator 获得先攻;
    public Animator 获得践踏;
    public Animator 获得护甲;
    public Animator 获得辟邪;
    public Animator 获得帷幕;
    public Animator 获得回命;
    public Animator 获得沉默;
    public Animator 获得连击;
    public Animator 获得协战;
    public Animator 获得亡语;
    public Animator 获得守军;
    public Animator 获得触发式异能;
    public Animator 获得传承;

    /// <summary>
    /// Clears old数据 but leaves the cached bools as they are. The next 刷新 sees old数据 as null and
    /// rebuilds every cached bool, so values from before hiding never fire a trigger.
    /// </summary>
    internal void 隐藏()
    {
        先攻.SetActive(false);
        践踏.SetActive(false);
        护甲.SetActive(false);
        辟邪.SetActive(false);
        帷幕.SetActive(false);
        回命.SetActive(false);
        沉默.SetActive(false);
        连击.SetActive(false);
        协战.SetActive(false);
        亡语.SetActive(false);
        守军.SetActive(false);
        传承.SetActive(false);
        触发式异能.SetActive(false);
        old数据 = null;
    }

    /// <summary>
    /// Icons are always updated first. Then, on the first call or with a different UnitData object,
    /// a new baseline is stored. With the same object, each flag that changed fires its animator
    /// and updates its cache.
    /// </summary>
    internal void 刷新(UnitData 数据)
    {
        先攻.SetActive(数据.先攻 > 0);
        践踏.SetActive(数据.践踏 > 0);
        护甲.SetActive(数据.普攻护甲 > 0);
        辟邪.SetActive(数据.辟邪 > 0);
        帷幕.SetActive(数据.帷幕 > 0);
        回命.SetActive(数据.回命 > 0);
        沉默.SetActive(数据.沉默 > 0);
        连击.SetActive(数据.额外攻击次数 > 0);
        协战.SetActive(数据.协战 > 0);
        亡语.SetActive(数据.亡语 > 0);
        // 守军 shows when the unit has 守军 or when its 攻击 is 0 or below. For example, 攻击 = 0 with 守军
        // = 0 still shows it. old守军 and its change test use the same combined rule.
        守军.SetActive(数据.守军 > 0 || !(数据.攻击 > 0));
        传承.SetActive(数据.传承 > 0);
        触发式异能.SetActive(数据.触发式异能 > 0);
        // A new object only records its state and returns, so switching units plays no animations
        // for abilities that differ between them.
        if (old数据 == null || old数据 != 数据)
        {
            old数据 = 数据;
            old先攻 = 数据.先攻 > 0;
            old践踏 = 数据.践踏 > 0;
            old护甲 = 数据.普攻护甲 > 0;
            old辟邪 = 数据.辟邪 > 0;
            old帷幕 = 数据.帷幕 > 0;
            old回命 = 数据.回命 > 0;
            old沉默 = 数据.沉默 > 0;
            old连击 = 数据.额外攻击次数 > 0;
            old协战 = 数据.协战 > 0;
            old亡语 = 数据.亡语 > 0;
            old守军 = 数据.守军 > 0 || !(数据.攻击 > 0);
            old传承 = 数据.传承 > 0;
            old触发式异能 = 数据.触发式异能 > 0;

            return;
        }

        // Each block fires on a change in either direction, gain or loss, and then stores the new
        // value. Example: 先攻 going 0 → 2 fires BANG once, but a later 2 → 3 fires nothing.
        if (old先攻 != 数据.先攻 > 0)
        {
            获得先攻.SetTrigger("BANG");
            old先攻 = 数据.先攻 > 0;
        }
        if (old践踏 != 数据.践踏 > 0)
        {
            获得践踏.SetTrigger("BANG");
            old践踏 = 数据.践踏 > 0;
        }
        if (old护甲 != 数据.普攻护甲 > 0)
        {
            获得护甲.SetTrigger("BANG");
            old护甲 = 数据.普攻护甲 > 0;
        }
        if (old辟邪 != 数据.辟邪 > 0)
        {
            获得辟邪.SetTrigger("BANG");
            old辟邪 = 数据.辟邪 > 0;
        }
        if (old帷幕 != 数据.帷幕 > 0)
        {
            获得帷幕.SetTrigger("BANG");
            old帷幕 = 数据.帷幕 > 0;
        }
        if (old回命 != 数据.回命 > 0)
        {
            获得回命.SetTrigger("BANG");
            old回命 = 数据.回命 > 0;
        }
        if (old沉默 != 数据.沉默 > 0)
        {
            获得沉默.SetTrigger("BANG");
            old沉默 = 数据.沉默 > 0;
        }
        if (old连击 != 数据.额外攻击次数 > 0)
        {
            获得连击.SetTrigger("BANG");
            old连击 = 数据.额外攻击次数 > 0;
        }
        if (old协战 != 数据.协战 > 0)
        {
            获得协战.SetTrigger("BANG");
            old协战 = 数据.协战 > 0;
        }
        if (old亡语 != 数据.亡语 > 0)
        {
            获得亡语.SetTrigger("BANG");
            old亡语 = 数据.亡语 > 0;
        }
        if (old守军 != (数据.守军 > 0 || !(数据.攻击 > 0)))
        {
            获得守军.SetTrigger("BANG");
            old守军 = 数据.守军 > 0 || !(数据.攻击 > 0);
        }
        if (old传承 != 数据.传承 > 0)
        {
            获得传承.SetTrigger("BANG");
            old传承 = 数据.传承 > 0;
        }
        if (old触发式异能 != 数据.触发式异能 > 0)
        {
            获得触发式异能.SetTrigger("BANG");
            old触发式异能 = 数据.触发式异能 > 0;
        }
    }

    /// <summary>
    /// Last on/off state of each ability for old数据, written only by 刷新.
    /// </summary>
    bool old先攻;
    bool old践踏;
    bool old护甲;
    bool old辟邪;
    bool old帷幕;
    bool old回命;
    bool old沉默;
    bool old连击;
    bool old协战;
    bool old亡语;
    bool old守军;
    bool old传承;

    UnitData old数据;
    bool old触发式异能;
}
