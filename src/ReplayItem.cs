/*
 * One row of the replay list (ReplayControl): it shows a 战斗录像梗概, and a click asks the
 * server for that replay; GameMain.消息处理_请求录像数据结果 plays the reply.
 */
using FistNet;
using UnityEngine;
using UnityEngine.UI;

public class ReplayItem : MonoBehaviour
{
	public Button button;
	public Text p0name;
	public Text p1name;
	public Text 时间;
	public Text 模式;
	public GameObject 胜利标记0;
	public GameObject 胜利标记1;

	战斗录像梗概 梗概;

	void Awake()
	{
		button.onClick.AddListener(OnClick);
	}

	public void Refresh(战斗录像梗概 data)
	{
		梗概 = data;
		p0name.text = data.p0name;
		p1name.text = data.p1name;
		时间.text = data.录像时间.ToLocalTime().ToString("yyyy-MM-dd HH:mm");
		模式.text = LanguageTool.GetTextByKey(data.模式.ToString());
		胜利标记0.SetActive(data.获胜方 == 0);
		胜利标记1.SetActive(data.获胜方 == 1);
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		MessageTipControl.Instance.BeginLoading();
		Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_请求录像数据, 梗概.ID);
	}
}
