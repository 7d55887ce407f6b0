/*
 * Stores a process-wide table of translated entries by key and returns text for
 * ClientSetting.Language. LoadingLanguage must run first; until then GetTextByKey returns the key
 * and isHaveKey returns false. parseLanguage does not use the table; it reads an inline JSON form
 * instead.
 */
using FistNet;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageTool
{
    /// <summary>
    /// parseLanguage indexes this array with (int)ClientSetting.Language, so its order must follow
    /// the numeric values of LanguageEnum.
    /// </summary>
    public static string[] LanguageName = new string[] { "", "chinese", "english", "french", "german", "russian" };
    private static Dictionary<string, LanguageEntry> LanguageEntries = null;

    public LanguageTool() { }

    /// <summary>
    /// Returns the key itself when the table is missing, the key is absent, the selected language
    /// has no text, or formatting fails, so a missing translation shows up on screen as its key.
    /// </summary>
    public static string GetTextByKey(string key, params object[] args)
    {
        if (string.IsNullOrEmpty(key))
        {
            return string.Empty;
        }

        string text = string.Empty;
        try
        {
            if (LanguageEntries == null) {
                Debug.Log("多语言加载失败");
                return key;
            }
            if (LanguageEntries.ContainsKey(key))
            {
                switch (ClientSetting.Language)
                {
                    case LanguageEnum.Language_CN:
                        text = LanguageEntries[key].CN;
                        break;
                    case LanguageEnum.Language_EN:
                        text = LanguageEntries[key].EN;
                        break;
                    case LanguageEnum.Language_FR:
                        text = LanguageEntries[key].FR;
                        break;
                    case LanguageEnum.Language_DE:
                        text = LanguageEntries[key].DE;
                        break;
                    case LanguageEnum.Language_RU:
                        text = LanguageEntries[key].RU;
                        break;
                }
            }
            else
            {
                Debug.LogErrorFormat("没有【{0}】的key", key, ClientSetting.Language);
            }
            if (string.IsNullOrEmpty(text))
            {
                Debug.LogErrorFormat("{1}中KEY[{0}]为空", key, ClientSetting.Language);
                return key;
            }

            // Text is formatted only when arguments are passed, so braces in text looked up
            // without arguments come back as written.
            if (args != null && args.Length > 0)
            {
                return string.Format(text, args);
            }
            return text;
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("{1}中KEY[{0}]有错 {2}", key, ClientSetting.Language, LanguageEntries[key].CN);
        }
        return key;
    }

    public static LanguageEntry GetLanguageEntryByKey(string key)
    {
        if (LanguageEntries.ContainsKey(key))
        {
            return LanguageEntries[key];
        }
        return null;
    }

    /// <summary>
    /// Replaces the whole table rather than merging. When a key repeats, the first entry is kept:
    /// keys A, B, A store the first A.
    /// </summary>
    public static void LoadingLanguage(Language language)
    {
        LanguageEntries = new Dictionary<string, LanguageEntry>();
        for (int i = 0; i < language.Entries.Length; i++)
        {
            if (!LanguageEntries.ContainsKey(language.Entries[i].Key))
                LanguageEntries.Add(language.Entries[i].Key, language.Entries[i]);
        }
    }
    public static bool isHaveKey(string key)
    {
        if (LanguageEntries == null)
        {
            Debug.Log("多语言加载失败");
            return false;
        }
        if (LanguageEntries.ContainsKey(key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Expects an array of [languageName, text] pairs; for example,
    /// [["english","Hi"],["french","Salut"]] returns Salut when the selected language maps to
    /// "french". With no match it returns the last english text, or an empty string if there is
    /// none. Input that JSON.Parse turns into null comes back unchanged. Escaped \n sequences
    /// become real newlines.
    /// </summary>
    public static string parseLanguage(string text)
    {
        string 语言szLanguage = LanguageName[(int)ClientSetting.Language];
        JSONNode json = JSON.Parse(text);
        string defuatLanguage = string.Empty;
        if (json == null)
        {
            return text;
        }
        for (int i = 0; i < json.Count; i++)
        {
            JSONNode node = json[i];
            if (node[0].Value == "english")
            {
                defuatLanguage = node[1].Value;
            }
            if (node[0].Value == 语言szLanguage)
            {
                string str = node[1].Value.Replace("\\n", "\n");
                return str;
            }
        }
        defuatLanguage = defuatLanguage.Replace("\\n", "\n");
        return defuatLanguage;
    }
}
