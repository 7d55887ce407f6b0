/*
 * Swaps the sprite of an Image on the same object once, at Start. It takes the CN or EN value of a
 * language entry as a sprite name for CustomResources.GetSpriteByName, with the serialized
 * language field choosing the column. Other languages, a missing Image, or an unknown key leave
 * the sprite unchanged.
 */
using FistNet;
using UnityEngine;
using UnityEngine.UI;

public class MultilingualSprite : MonoBehaviour
{
    [SerializeField]
    private string key;
    [SerializeField]
    private LanguageEnum language;


    void Start()
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            LanguageEntry entry = LanguageTool.GetLanguageEntryByKey(key);

            if (entry != null)
            {
                switch (language)
                {
                    case LanguageEnum.Language_CN:
                        image.sprite = CustomResources.GetSpriteByName(entry.CN);
                        break;
                    case LanguageEnum.Language_EN:
                        image.sprite = CustomResources.GetSpriteByName(entry.EN);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    void Update()
    {
    }

}
