/*
 * Loads the T_activeBean table from a ByteBuffer, reading a version, then a row count, then each
 * row. Rows are kept in read order in a list and in a Map keyed by Id for GetBean.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_activeContainer : Container
{
    private int version;

    private List<T_activeBean> list = new List<T_activeBean>();
    private Map<int, T_activeBean> dict = new Map<int, T_activeBean>();

    public T_activeContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_activeBean temp_T_activeBean = new T_activeBean();
            temp_T_activeBean.ReadBuff(buf);
            list.Add(temp_T_activeBean);
                dict.Add(temp_T_activeBean.Id, temp_T_activeBean);
        }
        Init();
        return true;

    }

    public List<T_activeBean> GetList { get { return list; } }

    /// <summary>
    /// Returns null for an unknown key rather than indexing the Map.
    /// </summary>
    public T_activeBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
