using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PveTourItemInfo : MonoBehaviour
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

    void Start()
    {
    }
}
