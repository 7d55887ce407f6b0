/*
 * Shows the battle replay list. ReplayControl keeps a pool of 20 ReplayItem rows. Show asks the
 * server for the list, and opens the canvas at once if a list is cached, or after the reply
 * otherwise. The reply is sorted newest first by ReplaySortFunc; it fills the first 20 rows and
 * hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using ProtoBuf;
using FistNet;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Orders 战斗录像梗概 by 录像时间 in descending order, and places null entries ahead of non-null ones.
/// </summary>
public class ReplaySortFunc : IComparer<战斗录像梗概>
{
    public int Compare(战斗录像梗概 x, 战斗录像梗概 y)
    {
        if (x == null && y == null)
        {
            return 1;
        }
        else
        {
            if (x == null)
            {
                return -1;
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    // A later time returns -1 so it sorts first; equal times return 0.
                    if (x.录像时间 > y.录像时间)
                    {
                        return -1;
                    }
                    else
                    {
                        if (x.录像时间 < y.录像时间)
                        {
                            return 1;
                        }

                        return 0;
                    }
                }
            }
        }
    }
}

public class ReplayControl : MonoBehaviour
{
    public GameObject prefabVideo;
    List<ReplayItem> replayList = new List<ReplayItem>();
    public GameObject SceneCanvas;

    //缓存
    private List<战斗录像梗概> 录像缓存;

    public Transform content;

    private static ReplayControl _instance;
    public static ReplayControl Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Set when Show runs with no cache, so that the reply opens the canvas once and then clears
    /// the flag.
    /// </summary>
    bool isClick = false;

    void Awake ()
    {
        _instance = this;
	}

	void Start ()
    {
        Network.注册消息(MsgType.S2C_请求录像列表结果, 消息处理_请求录像列表结果);
        // Fixed pool: at most 20 replays are shown.
        for (int i = 0; i < 20; i++)
        {
            GameObject tempReplayObject = Instantiate(prefabVideo);
            tempReplayObject.transform.SetParent(content);
            tempReplayObject.transform.localScale = Vector3.one;
            replayList.Add(tempReplayObject.GetComponent<ReplayItem>());
        }

        SceneCanvas.SetActive(false);
	}
	public void Show()
    {
        if (录像缓存 != null)
        {
            SceneCanvas.SetActive(true);
        }
        else
        {
            isClick = true;
        }
        // The request is sent on every Show, so a cached list is refreshed when the reply arrives.
        Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_请求录像列表, 1);
    }

    public void 消息处理_请求录像列表结果(MemoryStream ms)
    {
         // Errors while reading or drawing the reply are logged in full; a failure
         // before the canvas opens leaves isClick set.
         try
        {
            List<战斗录像梗概> 新列表 = Serializer.Deserialize<List<战斗录像梗概>>(ms);
            新列表.Sort(new ReplaySortFunc());
            录像缓存 = 新列表;
            for (int i = 0; i < replayList.Count; i++)
            {
                if (i < 录像缓存.Count)
                {
                    replayList[i].Refresh(录像缓存[i]);

                }
                else
                {
                    replayList[i].gameObject.SetActive(false);
                }
            }
            if (isClick)
            {
                SceneCanvas.SetActive(true);
                isClick = false;
            }

        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }
}
