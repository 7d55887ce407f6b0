/*
 * Sets a Text component on the same object to an entry's CN or EN text once, at Start. The
 * serialized language field picks the column, not ClientSetting. Other languages, a missing Text,
 * or a key not in the table leave the authored text unchanged.
 */
using FistNet;
using UnityEngine;
using UnityEngine.UI;

public class Multilingual : MonoBehaviour
{
    private Text text;
    [SerializeField]
    private string key;
    [SerializeField]
    private LanguageEnum language;


    void Start()
    {
        text = GetComponent<Text>();
        if (text != null)
        {
            LanguageEntry entry = LanguageTool.GetLanguageEntryByKey(key);
            if (entry != null)
            {
                switch (language)
                {
                    case LanguageEnum.Language_CN:
                        text.text = entry.CN;
                        break;
                    case LanguageEnum.Language_EN:
                        text.text = entry.EN;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
