/*
 * Builds the T_cardshowBean table from a ByteBuffer: version first, then the count, then each
 * bean. Beans are kept in read order in a list and indexed by Id in a Map for GetBean.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_cardshowContainer : Container
{
    private int version;

    private List<T_cardshowBean> list = new List<T_cardshowBean>();
    private Map<int, T_cardshowBean> dict = new Map<int, T_cardshowBean>();

    public T_cardshowContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_cardshowBean temp_T_cardshowBean = new T_cardshowBean();
            temp_T_cardshowBean.ReadBuff(buf);
            list.Add(temp_T_cardshowBean);
                dict.Add(temp_T_cardshowBean.Id, temp_T_cardshowBean);
        }
        Init();
        return true;

    }

    public List<T_cardshowBean> GetList { get { return list; } }

    /// <summary>
    /// Gives null when the key is missing instead of indexing the Map.
    /// </summary>
    public T_cardshowBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
