/*
 * Runs the startup loading sequence and then switches to the Title scene. In the editor or on
 * mobile it first downloads a list.txt manifest and re-downloads each listed file into
 * persistentDataPath until its MD5 matches, with per-file progress on the slider. It then loads
 * the data files, the sensitive-word list, the language table and the game config. A failure in
 * the update, language or config step stops the coroutine and leaves its message in explain, so
 * the scene never changes. It also holds a static handle for instantiating and destroying the
 * battle scene prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using FistNet;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class Loading : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; the static battle helpers read BattleScene through it, so they need an
    /// instance that has already awoken.
    /// </summary>
    public static Loading me;

    [SerializeField]
    private Slider loading条;

    [SerializeField]
    private Text explain = null;

    public GameObject BattleScene;
    /// <summary>
    /// At most one instance exists because AsLoadBattle destroys the old one before creating a new
    /// one.
    /// </summary>
    public static GameObject PreLoadBattle;

    public void Awake()
    {
        InitConfig();
        me = this;
    }

    public static void AsLoadBattle()
    {
        // DestroyImmediate removes the previous instance at once rather than at the end of the
        // frame, so the two never coexist.
        if (PreLoadBattle != null) { DestroyImmediate(PreLoadBattle); }
        PreLoadBattle = GameObject.Instantiate(me.BattleScene);
    }
    public static void ExitBattle()
    {
        // Destroy is deferred until the end of the current frame.
        Destroy(PreLoadBattle);
    }

    /// <summary>
    /// NaN is the default and means the bar's maxValue is left unchanged.
    /// </summary>
    private void loading条ref(float currentValue, float maxValue = float.NaN)
    {
        loading条.value = currentValue;
        if (!float.IsNaN(maxValue)) { loading条.maxValue = maxValue; }
    }
    private void loading条微增(float 比例, float max = float.NaN)
    {
        if (float.IsNaN(max)) { max = loading条.maxValue; }
        // Each call moves the bar a fraction of the way to the target. For example, with value 0,
        // target 10 and 0.3, successive frames give 3, 5.1, 6.57 and so on, approaching the target
        // without reaching it.
        loading条.value = Mathf.Lerp(loading条.value, max, 比例);
    }

    private static char[] charset = "0123456789ABCDEF".ToCharArray();

    /// <summary>
    /// Set by 下载更新文件 once its retries are used up; 检查文件更新 checks it after each file and stops.
    /// </summary>
    private bool 更新失败 = false;

    /// <summary>
    /// 初始化配置(显示语言,从服务器获取release文件下面的配置)
    /// </summary>
    public void InitConfig()
    {
        初始化多国语配置();
        StartCoroutine(检查文件更新());
    }

    private IEnumerator 检查文件更新()
    {
        // Other platforms skip downloading and use the local files as they are.
        if (Application.isEditor||Application.isMobilePlatform)
        {
            explain.text = LanguageTool.GetTextByKey("下载更新清单");
            //下载更新文件清单
            using (WWW W = new WWW(NetworkSystem.me.文件更新下载地址 + "list.txt"))
            {
                while (!W.isDone) { loading条微增(0.3f); yield return 0; }
                // Each manifest line is "name,md5". A duplicate name makes Add throw, and a line
                // without a comma makes the index throw, which ends the coroutine.
                System.IO.StreamReader ms = new System.IO.StreamReader(new MemoryStream(W.bytes));
                Dictionary<string, string> list = new Dictionary<string, string>();
                while (!ms.EndOfStream)
                {
                    string line = ms.ReadLine();
                    string[] key_value = line.Split(',');
                    list.Add(key_value[0], key_value[1]);
                }
                // The bar counts whole files. With 4 entries, max is 4 and the bar steps to 1, 2,
                // 3 and 4 as each file finishes.
                loading条ref(0, list.Count);
                int donenum = 0;
                foreach (var item in list)
                {
                    Debug.Log("下载更新文件");
                    donenum++;
                    // donenum is the creep target while this file downloads, so the third file
                    // moves the bar from 2 toward 3.
                    yield return 下载更新文件(item.Key, item.Value, donenum);
                    if (更新失败) { yield break; }
                    loading条ref(donenum);
                }
            }
        }

        //读取需要读取的bytes文件
        Singleton<SrcFactory>.Instance.Load("/Datas/", ".bytes");
        GankTools.加载敏感字库(Application.streamingAssetsPath + "/Datas/sensitiveWords.txt");

        explain.text = LanguageTool.GetTextByKey("加载多国语");
        // The language table is reloaded here because the downloads may have replaced it.
        if (初始化多国语配置() == 结果.失败)
        {
            explain.text = LanguageTool.GetTextByKey("加载多国语配置失败");
            yield break;
        }
        yield return 0;
        //从release文件下复制配置表
        explain.text = LanguageTool.GetTextByKey("加载游戏配置");
        GameDatas.初始化();
        // On failure no scene is loaded, and the error text stays on screen.
        if (GameDatas.读取配置() == 结果.失败)
        {
            yield return 0;
            explain.text = LanguageTool.GetTextByKey("加载配置失败");
            yield break;
        }



        explain.text = LanguageTool.GetTextByKey("Loading完成");
        //切换场景
        SceneManager.LoadScene("Title", LoadSceneMode.Single);
    }

    /// <summary>
    /// 下载并更新文件
    /// </summary>
    private IEnumerator 下载更新文件(string filename, string md5,float ed)
    {
        bool 需下载 = false;
        //判断是否存在，是否大小是否匹配
        string basePath = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string filepath = Path.GetFullPath(Application.persistentDataPath + "/" + filename);
        if (!filepath.StartsWith(basePath, StringComparison.Ordinal))
        {
            Debug.LogWarning("更新清单中的文件路径无效:" + filename);
            yield break;
        }
        if (!File.Exists(filepath))
        {
            需下载 = true;
        }
        else
        {
            // If hashing throws, 需下载 stays false and the existing file is kept.
            try
            {
                using (FileStream fileStream = new FileStream(filepath, FileMode.Open))
                {
                    string content = ComputeContentMd5(fileStream, fileStream.Length);
                    需下载 = md5 != content;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }

        }
        int 重下载次数 = 0;

        // The first mismatch download is followed by up to three retries. Mismatches at counts 0,
        // 1 and 2 each retry, and the fourth fails.
        while (需下载)
        {
            explain.text = LanguageTool.GetTextByKey("下载") + filename;
            //去网上下载动态的内容。
            using (WWW fw = new WWW(NetworkSystem.me.文件更新下载地址 + filename))
            {
                while (!fw.isDone)
                {
                    loading条微增(0.05f, ed);
                    yield return 0;
                }
                //保证路径存在
                string dirpath = Path.GetDirectoryName(filepath);
                Directory.CreateDirectory(dirpath);
                // Create truncates any existing file, so stale trailing bytes are not left behind.
                using (FileStream fileStream = new FileStream(filepath, FileMode.Create))
                {
                    fileStream.Write(fw.bytes, 0, fw.bytes.Length);
                }
            }
            // The hash is taken from the bytes written to disk, and it is compared as Base64
            // against the manifest value.
            using (FileStream fileStream = new FileStream(filepath, FileMode.Open))
            {
                string content = ComputeContentMd5(fileStream, fileStream.Length);
                if (md5 == content) {
                    break;
                }
                else
                {
                    if (重下载次数 >= 3)
                    {
                        explain.text = LanguageTool.GetTextByKey("配置文件更新出错，无法进入游戏(MD5验证失败)");
                        更新失败 = true;
                        break;
                        
                    }
                    重下载次数++;
                    Debug.LogWarning("MD5验证不正确，重下载" + filename);
                }
            }
        }

    }
    /// <summary>
    /// 根据玩家设置初始化配置
    /// </summary>
    static 结果 初始化多国语配置()
    {
        //首次直接判断系统语言
        if (PlayerPrefs.GetInt("systemLanguage") == 0)
        {
            // GetInt returns 0 for a missing key, so a stored 0 triggers detection from the system
            // language.
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
            {
                PlayerPrefs.SetInt("systemLanguage", (int)LanguageEnum.Language_CN);
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                PlayerPrefs.SetInt("systemLanguage", (int)LanguageEnum.Language_DE);
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                PlayerPrefs.SetInt("systemLanguage", (int)LanguageEnum.Language_FR);
            }
            else if (Application.systemLanguage == SystemLanguage.Russian)
            {
                PlayerPrefs.SetInt("systemLanguage", (int)LanguageEnum.Language_RU);
            }
            else
            {
                PlayerPrefs.SetInt("systemLanguage", (int)LanguageEnum.Language_EN);
            }
        }
        ClientSetting.Language = (LanguageEnum)PlayerPrefs.GetInt("systemLanguage");
        Language LanguageCfg = GameDatas.读取多国语配置();
        if (LanguageCfg == null) { return 结果.失败; }

        LanguageTool.LoadingLanguage(LanguageCfg);
        return 结果.成功;
    }

    /// <summary>
    /// Reads partSize bytes from the current position and hashes only the bytes actually read. It
    /// then restores the position and returns the 16-byte hash as Base64. partSize must fit in an
    /// int.
    /// </summary>
    private static string ComputeContentMd5(Stream input, long partSize)
    {
        using (MD5 md5 = MD5.Create())
        {
            int count = (int)partSize;
            long position = input.Position;
            byte[] content = new byte[count];
            count = input.Read(content, 0, count);
            byte[] hash = md5.ComputeHash(content, 0, count);

            input.Seek(position, SeekOrigin.Begin);

            return Convert.ToBase64String(hash); ;
        }
    }

}
