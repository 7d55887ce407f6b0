/*
 * Effect that either flies between caster and target along a speed curve or stays attached to one
 * of them, and destroys itself after 销毁时间 seconds. 记录Target sets both ends and the parenting, and
 * Update reads them.
 */
using UnityEngine;

class EffectToTarget : MonoBehaviour
{
    public 对目标特效类型 类型;
    public 特效方向类型枚举 方向类型;
    public float 销毁时间;
    public AnimationCurve 速度曲线;
    public Animator 动画控制器;
    public GameObject 连接另一端的物体;
    Vector3 obpos;

    float 经过时间;
    bool 飞行结束;
    Transform Caster;
    Transform target;
    public GameObject[] opengos;
    public Vector3 位置偏移=Vector3.zero;
    void Start()
    {

    }

    void Update()
    {
        经过时间 += Time.deltaTime;
        if (销毁时间 < 经过时间)
        {
            Destroy(gameObject);
            return;
        }
        // Bound types never move here; they ride along with the parent set in 记录Target.
        if (!飞行结束 && 类型 != 对目标特效类型.绑定目标 && 类型 != 对目标特效类型.绑定触发点)
        {
            // Flight lasts until the curve's last key time, and the curve value is the lerp factor
            // from the start point toward the target's current position, so a moving target is
            // followed.
            if (经过时间 < 速度曲线.keys[速度曲线.keys.Length - 1].time)
                transform.position = Vector3.Lerp(obpos, target.position, 速度曲线.Evaluate(经过时间));
            else
            {
                飞行结束 = true;
                if (动画控制器)
                    动画控制器.SetTrigger("End");
                if (类型 == 对目标特效类型.直飞向目标)
                    transform.position = target.position;
                else
                    transform.position = Caster.position;
                return;
            }
            if (方向类型 == 特效方向类型枚举.面向目标)
                transform.LookAt(transform.position + Vector3.forward, (类型 == 对目标特效类型.直飞向目标 ? target.position : Caster.position) - transform.position);
        }

    }

    internal void 记录Target(Transform tar, Transform caster)
    {
        // For 从目标飞回 and 绑定目标 the roles swap, so the effect starts parented under tar and target is
        // the caster; the other two types start on the caster.
        switch (类型)
        {
            case 对目标特效类型.从目标飞回:
                Caster = tar;
                target = caster;
                break;
            case 对目标特效类型.直飞向目标:
                Caster = caster;
                target = tar;
                break;
            case 对目标特效类型.绑定目标:
                Caster = tar;
                target = caster;
                break;
            case 对目标特效类型.绑定触发点:
                Caster = caster;
                target = tar;
                break;
        }

        transform.SetParent(Caster);
        transform.localPosition = 位置偏移;
        transform.localScale = Vector3.one;
        // The start point is read after parenting and offset, in world space.
        obpos = transform.position;
        for (int i = 0; i < opengos.Length; i++)
        {
            opengos[i].SetActive(true);
        }

        if (连接另一端的物体)
        {
            连接另一端的物体.transform.SetParent(target);
            连接另一端的物体.transform.localPosition =Vector3.zero; }
    }

    private void OnDestroy()
    {
        // The linked end sits under another parent, so it is destroyed here together with the
        // effect.
        Destroy(连接另一端的物体);
    }
}
