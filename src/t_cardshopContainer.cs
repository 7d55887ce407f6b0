/*
 * Reads the T_cardshopBean table from a ByteBuffer as a version int, a row count and then the
 * rows. Rows are appended to the ordered list and also keyed by Id in a Map used by GetBean.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_cardshopContainer : Container
{
    private int version;

    private List<T_cardshopBean> list = new List<T_cardshopBean>();
    private Map<int, T_cardshopBean> dict = new Map<int, T_cardshopBean>();

    public T_cardshopContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_cardshopBean temp_T_cardshopBean = new T_cardshopBean();
            temp_T_cardshopBean.ReadBuff(buf);
            list.Add(temp_T_cardshopBean);
                dict.Add(temp_T_cardshopBean.Id, temp_T_cardshopBean);
        }
        Init();
        return true;

    }

    public List<T_cardshopBean> GetList { get { return list; } }

    /// <summary>
    /// Returns null for a missing Id rather than indexing the Map.
    /// </summary>
    public T_cardshopBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
