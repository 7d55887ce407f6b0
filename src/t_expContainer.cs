/*
 * Loads the T_expBean table from a ByteBuffer: a version, a count, then each row. Rows are kept in
 * read order in a list and in a Map keyed by Lv, not by an Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_expContainer : Container
{
    private int version;

    private List<T_expBean> list = new List<T_expBean>();
    private Map<int, T_expBean> dict = new Map<int, T_expBean>();

    public T_expContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_expBean temp_T_expBean = new T_expBean();
            temp_T_expBean.ReadBuff(buf);
            list.Add(temp_T_expBean);
                dict.Add(temp_T_expBean.Lv, temp_T_expBean);
        }
        Init();
        return true;

    }

    public List<T_expBean> GetList { get { return list; } }

    /// <summary>
    /// The key is a level; an unknown level returns null.
    /// </summary>
    public T_expBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
