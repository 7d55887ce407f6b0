using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Builds the login notice panel: one clickable title per notice from LoginNoticeManager, with the
/// selected notice's detail shown in a shared text area.
/// </summary>
public class LoginNoticeUI : MonoBehaviour {
	private Transform m_transform;
    private LinkImageText m_NoticeText;
	private Transform m_noticeItemView;
	private GameObject m_noticeItem;
	private List<LoginNoticeManager.LoginNotice> m_noticeDataList;

	void Awake() 
	{
        m_transform = transform;
        m_NoticeText = m_transform.Find("NoticeDesc/Bg/Scroll View/Viewport/Content/Text").GetComponent<LinkImageText>();
        // Links in the detail text open in the system browser through onClickURL.
        m_NoticeText.onHrefClick.AddListener(onClickURL);
        m_noticeItemView = m_transform.Find("noticeList/mask/Content");
		m_noticeItem = m_transform.Find("noticeList/mask/Content/noticeItem").gameObject;
		loadNoticeItem ();
	}

	// Use this for initialization
	void Start() 
	{

	}
	// Update is called once per frame
	void Update() 
	{

	}

	private void onClickURL (string url){
		Application.OpenURL(url);
	}

	//点击公告项
	private void onClickNoticeItem(GameObject obj)
	{
		// The item's name is its list index, set in loadNoticeItem; Convert.ToInt32 throws if the
		// name is not numeric.
		int clickIndex = System.Convert.ToInt32 (obj.name);
		if (clickIndex >= m_noticeDataList.Count){
			return;
		}
		m_NoticeText.text = m_noticeDataList [clickIndex].detail;
	}

	//加载公告
	private void loadNoticeItem()
	{
		m_noticeDataList = LoginNoticeManager.Instance ().getNoticeList ();
		// With no notices, the whole panel is hidden and no items are created.
		if (m_noticeDataList.Count <= 0)
        {
            gameObject.SetActive(false);
			return;
		}
	
		for (int i = 0; i < m_noticeDataList.Count; ++i)
		{
			GameObject newItem = GameObject.Instantiate(m_noticeItem);
			newItem.gameObject.SetActive(true);
			// Setting parent this way keeps world position, so local position and scale are reset
			// afterwards.
			newItem.transform.parent = m_noticeItemView;
			newItem.transform.localPosition = Vector3.zero;
			newItem.transform.localScale = Vector3.one;
			newItem.transform.Find ("text").GetComponent<Text> ().text = m_noticeDataList [i].title;
			// For example, the third notice's item is named "2", which onClickNoticeItem parses
			// back as index 2.
			newItem.name = i.ToString ();
			// newItem is declared inside the loop, so each button's lambda refers to its own item.
			newItem.GetComponent<Button> ().onClick.AddListener(() => onClickNoticeItem(newItem));
			// The first notice's detail is shown by default.
			if (i == 0){
				onClickNoticeItem(newItem);
			}
		}
	}
}
