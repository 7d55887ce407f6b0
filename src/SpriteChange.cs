/*
 * Shows exactly one of two icon Images at Start based on ClientSetting.Language: the CN icon for
 * Chinese and the EN icon for every other language. Both references must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using FistNet;
/// <summary>
/// 按照应用指定的语言显示对应的图标
/// </summary>
public class SpriteChange : MonoBehaviour
{
    public Image Icon_CN;
    public Image Icon_EN;
 
    void Start()
    {
        switch (ClientSetting.Language)
        {
            case LanguageEnum.Language_CN:
                Icon_CN.enabled = true;
                Icon_EN.enabled = false;
                break;
            default:
                Icon_CN.enabled = false;
                Icon_EN.enabled = true;
                break;
        }
    }
}
