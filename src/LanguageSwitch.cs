/*
 * Collects scene objects whose tag matches a LanguageEnum member name into a static map, then
 * activates only the current language's objects. The map is static, so later ChangLanguage calls
 * can reuse it after this component destroys itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FistNet;

public class LanguageSwitch : MonoBehaviour
{
    /// <summary>
    /// The HashSet keeps an object found again from being stored twice.
    /// </summary>
    static Dictionary<LanguageEnum, HashSet<GameObject>> multilingualObjects = new Dictionary<LanguageEnum, HashSet<GameObject>>();

    void Awake()
    {
    }

    public static void ChangLanguage(LanguageEnum language)
    {
        foreach (KeyValuePair<LanguageEnum, HashSet<GameObject>> p in multilingualObjects)
        {
            // Destroyed Unity objects compare equal to null, so they are removed before SetActive
            // runs.
            p.Value.RemoveWhere(x => x == null);
        }

        foreach (KeyValuePair<LanguageEnum, HashSet<GameObject>> p in multilingualObjects)
        {
            foreach (GameObject go in p.Value)
            {
                // Every stored object is toggled, so only the chosen language's objects stay
                // active.
                go.SetActive(p.Key == language);
            }
        }
    }

    void FlushMultilingualObjects()
    {
        string[] names = Enum.GetNames(typeof(LanguageEnum));

        for (int i = 0; i < names.Length; i++)
        {
            // Only active objects carrying this tag are returned.
            GameObject[] objects = GameObject.FindGameObjectsWithTag(names[i]);
            LanguageEnum language = (LanguageEnum)Enum.Parse(typeof(LanguageEnum), names[i]);

            for (int j = 0; j < objects.Length; j++)
            {
                if (multilingualObjects.ContainsKey(language))
                {
                    multilingualObjects[language].Add(objects[j]);
                }
                else
                {
                    multilingualObjects.Add(language, new HashSet<GameObject>());
                    multilingualObjects[language].Add(objects[j]);
                }
            }
        }

        ChangLanguage(ClientSetting.Language);

        // Removes only this component, not its GameObject.
        Destroy(this);
    }
}
