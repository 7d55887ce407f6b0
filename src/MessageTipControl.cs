/*
 * Shows short tips from a pool of at most MaxNum instances used in rotation, and shows a delayed
 * loading indicator. ShowMessage relies on Instance and the tip prefab, which are set in Awake and
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class MessageTipControl : MonoBehaviour
{
    // 提示信息队列
    public static List<MessageTip> tipList = new List<MessageTip>();

    // 面板元素单例
    public static MessageTipControl Instance = null;
    public GameObject loadingObj;
    public GameObject loadingBattleObj;
    public TextAniEx loadingText;
    private bool isLoading = false;
    private Coroutine loadingRoutine = null;

    // 错误信息最大个数
    public const int MaxNum = 4;
    // 提示信息索引
    private static int CurrentIndex = 0;

    private GameObject MessageTipPrefab;

    void Awake()
    {
        Instance = this;
    }
    
    void Start()
    {
        MessageTipPrefab = CustomResources.GetPrefabByName("MessageTip");
    }
    /// <summary>
    /// 错误提示信息
    /// </summary>
    /// <param name="text"></param>
    public static void ShowMessage(string text)
    {
        // A new tip is created only while the pool is below MaxNum; after that, the slot at
        // CurrentIndex is reused. For example, the first four calls create tips 0 to 3, and a
        // fifth call finds CurrentIndex at 4, wraps it to 0 and overwrites tip 0.
        if (tipList.Count < MaxNum)
        {
            GameObject Obj = Object.Instantiate(Instance.MessageTipPrefab) as GameObject;
            tipList.Add(Obj.GetComponent<MessageTip>());
        }
        if (CurrentIndex >= tipList.Count)
        {
            CurrentIndex = 0;
        }
        MessageTip temp = tipList[CurrentIndex];
        temp.tipText.text = text;
        temp.transform.localPosition = Vector3.zero;
        temp.gameObject.SetActive(true);
        CurrentIndex++;
        // Each reuse replaces the finish callback. When the tip's move ends, the tip hides itself
        // and the rotation restarts at slot 0.
        temp.messageTweenPos.SetOnFinished(
            delegate
            {
                if (CurrentIndex > 0) { CurrentIndex = 0; }
                temp.gameObject.SetActive(false);
            }
        );
    }
    /// <summary>
    /// 显示加载对象
    /// </summary>
    public void BeginLoading()
    {
        isLoading = true;
        if (loadingRoutine != null)
        {
            StopCoroutine(loadingRoutine);
        }
        loadingRoutine = StartCoroutine(ComeBeginLoad());      
    }

    public void EndLoading()
    {
        isLoading = false;
        loadingObj.SetActive(false);
    }

    /// <summary>
    /// If EndLoading runs within the first 0.5 seconds, the indicator never appears, so quick
    /// requests do not flash it. Once shown, it is hidden after 10 more seconds even if EndLoading
    /// never comes.
    /// </summary>
    private IEnumerator ComeBeginLoad()
    {
        yield return new WaitForSeconds(0.5f);
        if (isLoading)
        {
            loadingText.InitLanguage();
            loadingObj.SetActive(true);
        }
        else
        {
            loadingObj.SetActive(false);
        }

        yield return new WaitForSeconds(10.0f);
        loadingObj.SetActive(false);
    }

    public void showLoadingBattle()
    {
        loadingBattleObj.SetActive(true);
    }

    public void HideLoadingBattle()
    {
        loadingBattleObj.SetActive(false);
    }
}
