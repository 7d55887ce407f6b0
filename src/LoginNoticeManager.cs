/*
 * Builds the login notice list from paired language-table entries and puts the notice prefab on
 * screen. One lazily created instance is shared through Instance(). getNoticeList refills the list
 * from the language keys on every call. showNoticeUI only creates and places the prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 登录公告manager.
/// </summary>
public class LoginNoticeManager
{
    public struct LoginNotice
    {
        public string title;
        public string detail;
    }

    private static LoginNoticeManager m_instance = null;
    //登录公告的列表
    private List<LoginNotice> m_noticeList = new List<LoginNotice>();

    public LoginNoticeManager()
    {

    }

    public static LoginNoticeManager Instance()
    {
        if (m_instance == null)
        {
            m_instance = new LoginNoticeManager();
        }
        return m_instance;
    }


    public void loadNoticeData()
    {

        m_noticeList.Clear();

        // Checks slots 1 to 9 only. A slot is kept only when both its title key and its content
        // key exist, so a missing slot is skipped rather than ending the scan.
        for (int i = 1; i < 10; ++i)
        {
            if (!LanguageTool.isHaveKey("系统公告标题" + i))
            {
                continue;
            }
            if (!LanguageTool.isHaveKey("系统公告内容" + i))
            {
                continue;
            }
            LoginNotice notice = new LoginNotice();
            notice.title = LanguageTool.GetTextByKey("系统公告标题" + i);
            // Turns the two-character sequence backslash-n stored in the text into a real line
            // break.
            notice.detail = LanguageTool.GetTextByKey("系统公告内容" + i).Replace("\\n", "\n");
            m_noticeList.Add(notice);
        }
    }

    public List<LoginNotice> getNoticeList()
    {
        // Reloads on every call and returns the same list instance, so a reference a caller kept
        // earlier also sees the refilled contents.
        loadNoticeData();
        return m_noticeList;
    }

    public GameObject showNoticeUI(Transform parent)
    {
        // 加载预设
        GameObject m_payTip = CustomResources.GetPrefabByName("LoginNoticeUI");
        GameObject temp_nGameObject = GameObject.Instantiate(m_payTip) as GameObject;
        // Parents the panel under the caller's transform and resets local position and scale, so
        // it sits at the parent's origin at unit size.
        temp_nGameObject.transform.parent = parent;
        temp_nGameObject.transform.localPosition = Vector3.zero;
        temp_nGameObject.transform.localScale = Vector3.one;
        temp_nGameObject.SetActive(true);

        return temp_nGameObject;
    }
}
